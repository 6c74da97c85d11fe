using System;
using System.Linq;
using Xunit;

// Each test starts its module as the processor does, under an instance name of its own, so that
// no two tests share NVRAM. MIDI channel 2 throughout: status byte B1, note-on 91, note-off 81.
public class ModuleTests
{
    const string Fader = "WELRAFEN_FADER_LEVEL_CONTROL_QU_R0_0", Mute = "WELRAFEN_MUTE_CONTROL_QU_R0_0";

    /// <summary>The parameters go to joins 10, 11, and so on.</summary>
    static Processor Start(string module, params ushort[] parameters)
    {
        return new Processor(module, Guid.NewGuid().ToString(),
            parameters.Select((value, i) => (join: (uint)(10 + i), value)).ToDictionary(p => p.join, p => p.value));
    }

    static string[] Steps(Processor processor, params string[] steps)
    {
        processor.Sent.Clear();
        foreach (var step in steps)
            processor.Step(step);
        return processor.Sent.ToArray();
    }

    [Theory]
    [InlineData(Fader, "s1: B1 63 0A B1 62 17 B1 06 64 B1 26 07", new ushort[] { 2, 3, 2 })]
    [InlineData("FENVINOR", "s1: B1 63 0A B1 62 20 B1 06 64 B1 26 11", new ushort[] { 2, 3, 3, 2, 2 })]
    public void LevelGoesOutAsOneMessageAndComesBackAsFeedback(string module, string sent, ushort[] parameters)
    {
        var processor = Start(module, parameters);
        Assert.Equal("a0=0", processor.Feedback());
        Assert.Equal([sent], Steps(processor, "a0=100"));
        Assert.Equal("a0=100", processor.Feedback());
    }

    // On and off act on push, a repeated push sends again, and the toggle acts on release only.
    [Theory]
    [InlineData("BRAVENO", "s0: B1 63 0A B1 62 55 B1 06 01 B1 26 11", "s0: B1 63 0A B1 62 55 B1 06 00 B1 26 11", new ushort[] { 2, 3, 3, 2, 2 })]
    [InlineData("MELBELIO", "s0: B1 63 0A B1 62 5C B1 06 42 B1 26 07", "s0: B1 63 0A B1 62 5C B1 06 02 B1 26 07", new ushort[] { 2, 3, 2, 3 })]
    [InlineData("TALNODEX", "s0: B1 63 0A B1 62 18 B1 06 01 B1 26 07", "s0: B1 63 0A B1 62 18 B1 06 00 B1 26 07", new ushort[] { 2, 3, 2 })]
    [InlineData(Mute, "s0: 91 0A 7F 81 0A 00", "s0: 91 0A 3F 81 0A 00", new ushort[] { 2, 3, 2 })]
    public void OnOffAndToggleSendTheirMessageAndFeedback(string module, string on, string off, ushort[] parameters)
    {
        var processor = Start(module, parameters);
        Assert.Equal("d0=0 d1=1", processor.Feedback());
        Assert.Equal([on, on], Steps(processor, "d0+", "d0-", "d0+", "d0-"));
        Assert.Equal("d0=1 d1=0", processor.Feedback());
        Assert.Equal([off], Steps(processor, "d1+", "d1-"));
        Assert.Equal("d0=0 d1=1", processor.Feedback());
        Assert.Empty(Steps(processor, "d2+"));
        Assert.Equal("d0=0 d1=1", processor.Feedback());
        Assert.Equal([on], Steps(processor, "d2-"));
        Assert.Equal("d0=1 d1=0", processor.Feedback());
        Assert.Equal([off], Steps(processor, "d2+", "d2-"));
    }

    [Theory]
    [InlineData(Fader, "a0=100", "a0=100", 3)]
    [InlineData("BRAVENO", "d0+", "d0=1 d1=0", 5)]
    [InlineData("MELBELIO", "d0+", "d0=1 d1=0", 4)]
    [InlineData("FENVINOR", "a0=100", "a0=100", 5)]
    [InlineData("TALNODEX", "d0+", "d0=1 d1=0", 3)]
    [InlineData(Mute, "d0+", "d0=1 d1=0", 3)]
    public void RestartBringsBackTheStoredStateAndSendsNothing(string module, string step, string feedback, int parameters)
    {
        var processor = Start(module, Enumerable.Repeat((ushort)1, parameters).ToArray());
        var before = processor.Module;
        Steps(processor, step);
        Assert.Empty(Steps(processor, "restart"));
        Assert.NotSame(before, processor.Module);
        Assert.Equal(feedback, processor.Feedback());
    }

    // Types 7, 8 and 9 start at 104, 96 and 103, channel 2 adding 1; a type outside the table
    // leaves the channel byte out.
    [Theory]
    [InlineData(Fader, "a0=5", 2, new ushort[] { 2 })]
    [InlineData("BRAVENO", "d0+", 2, new ushort[] { 1, 1, 2 })]
    [InlineData("MELBELIO", "d0+", 2, new ushort[] { 2, 3 })]
    [InlineData("FENVINOR", "a0=5", 2, new ushort[] { 1, 1, 2 })]
    [InlineData("TALNODEX", "d0+", 2, new ushort[] { 2 })]
    [InlineData(Mute, "d0+", 1, new ushort[] { 2 })]
    public void ControlTypesMapToTheirOwnOffsets(string module, string step, int position, ushort[] rest)
    {
        string[] Bytes(ushort type) => Assert.Single(Steps(Start(module, [type, 2, .. rest]), step)).Split(' ')[1..];
        var seven = Bytes(7);
        Assert.Equal(["69", "61", "68"], new[] { seven[position], Bytes(8)[position], Bytes(9)[position] });
        Assert.Equal(seven.Where(b => b != "69"), Bytes(11));
    }

    // BRAVENO's output type 2 is byte 7 whatever the channel; FENVINOR's output type 4 starts at
    // 12; an output type outside the table leaves the last byte out.
    [Theory]
    [InlineData("BRAVENO", "d0+", 2, 5, "07")]
    [InlineData("BRAVENO", "d0+", 6, 1, null)]
    [InlineData("FENVINOR", "a0=5", 4, 2, "0D")]
    [InlineData("FENVINOR", "a0=5", 5, 1, null)]
    public void OutputTypesMapToTheirOwnOffsets(string module, string step, ushort type, ushort channel, string last)
    {
        var bytes = Assert.Single(Steps(Start(module, 1, 1, type, channel, 2), step)).Split(' ')[1..];
        Assert.Equal(last ?? "26", bytes[^1]);
        Assert.Equal(last == null ? 11 : 12, bytes.Length);
    }
}

// Does the control processor's part for one module: makes it, initialises it, sets its
// parameters, starts it, wires its string outputs, and drives its inputs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Crestron.Logos.SplusObjects;

public class Processor
{
    /// <summary>The module classes, by the name after "UserModuleClass_".</summary>
    public static readonly Dictionary<string, Type> Modules = typeof(SplusObject).Assembly.GetTypes()
        .Where(t => t.IsSubclassOf(typeof(SplusObject)) && t.Name.StartsWith("UserModuleClass_"))
        .ToDictionary(t => t.Name.Substring("UserModuleClass_".Length));

    readonly Type type;
    readonly string instanceName;
    readonly IReadOnlyDictionary<uint, ushort> parameters;

    public Processor(string module, string instanceName, IReadOnlyDictionary<uint, ushort> parameters)
    {
        type = Modules[module];
        this.instanceName = instanceName;
        this.parameters = parameters;
        Start();
    }

    public SplusObject Module { get; private set; }

    /// <summary>Each string the module sent, as "s&lt;join&gt;: " and its bytes in hex.</summary>
    public readonly List<string> Sent = new List<string>();

    void Start()
    {
        Module = (SplusObject)Activator.CreateInstance(type, instanceName, instanceName, CrestronStringEncoding.eEncodingASCII);
        Module.LogosSplusInitialize();
        foreach (var (join, value) in parameters)
            Module.m_ParameterList[join].Value = value;
        foreach (var (join, output) in Module.m_StringOutputList)
            output.Sent += text => Sent.Add($"s{join}: " + string.Join(" ", text.Select(c => ((byte)c).ToString("X2"))));
        Module.FunctionMain(null);
    }

    /// <summary>d&lt;join&gt;+ pushes a digital input, d&lt;join&gt;- releases it,
    /// a&lt;join&gt;=&lt;value&gt; drives an analog input, restart makes the module again.</summary>
    public void Step(string step)
    {
        var match = Regex.Match(step, @"^(?:d(\d+)([+-])|a(\d+)=(\d+)|restart)$");
        if (!match.Success)
            throw new ArgumentException($"unknown step: {step}");
        if (step == "restart")
            Start();
        else if (match.Groups[1].Success)
            Module.m_DigitalInputList[uint.Parse(match.Groups[1].Value)].Drive(match.Groups[2].Value == "+");
        else
            Module.m_AnalogInputList[uint.Parse(match.Groups[3].Value)].Drive(ushort.Parse(match.Groups[4].Value));
    }

    /// <summary>The digital and analog outputs' values, such as "d0=1 d1=0".</summary>
    public string Feedback()
    {
        return string.Join(" ", Module.m_DigitalOutputList.OrderBy(o => o.Key).Select(o => $"d{o.Key}={o.Value.Value}")
            .Concat(Module.m_AnalogOutputList.OrderBy(o => o.Key).Select(o => $"a{o.Key}={o.Value.Value}")));
    }
}

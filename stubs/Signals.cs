// Stand-in for the processor's module runtime (namespace Crestron.Logos.SplusObjects): a module's
// inputs, outputs and parameters, as the module files use them and as the processor drives and
// reads them. The runtime itself is not to be had; this is a small replacement.
using System;
using System.Collections.Generic;

namespace Crestron.Logos.SplusObjects
{
    public class SignalEventArgs : EventArgs
    {
    }

    /// <summary>Wraps an input's handler. Every module passes false: the handler runs on the
    /// thread that drives the input.</summary>
    public class InputChangeHandlerWrapper
    {
        readonly Func<object, object> handler;

        public InputChangeHandlerWrapper(Func<object, object> handler, bool runOnOwnThread) { this.handler = handler; }

        internal void Run() { handler(new SignalEventArgs()); }
    }

    public class DigitalInput
    {
        public readonly List<InputChangeHandlerWrapper> OnDigitalPush = new List<InputChangeHandlerWrapper>();
        public readonly List<InputChangeHandlerWrapper> OnDigitalRelease = new List<InputChangeHandlerWrapper>();

        public DigitalInput(uint join, SplusObject owner) { }

        /// <summary>High runs each push handler, low each release handler, in the order added.</summary>
        public void Drive(bool high)
        {
            foreach (var wrapper in high ? OnDigitalPush : OnDigitalRelease)
                wrapper.Run();
        }
    }

    public class AnalogInput
    {
        public readonly List<InputChangeHandlerWrapper> OnAnalogChange = new List<InputChangeHandlerWrapper>();

        public AnalogInput(uint join, SplusObject owner) { }

        public ushort UshortValue { get; private set; }

        public void Drive(ushort value)
        {
            UshortValue = value;
            foreach (var wrapper in OnAnalogChange)
                wrapper.Run();
        }
    }

    public class DigitalOutput
    {
        public DigitalOutput(uint join, SplusObject owner) { }

        public int Value { get; set; }
    }

    public class AnalogOutput
    {
        public AnalogOutput(uint join, SplusObject owner) { }

        public ushort Value { get; set; }
    }

    public class StringOutput
    {
        public StringOutput(uint join, SplusObject owner) { }

        /// <summary>Each string sent, a repeated one too, reaches whoever drives the module.</summary>
        public event Action<string> Sent;

        internal void Send(string text) { Sent?.Invoke(text); }
    }

    /// <summary>Set by the processor before the module starts.</summary>
    public class UShortParameter
    {
        public UShortParameter(uint join, SplusObject owner) { }

        public ushort Value { get; set; }
    }
}

// Stand-in for the processor's module runtime (namespace Crestron.Logos.SplusObjects): the base of
// each module, its strings and its NVRAM structure, as the module files use them. The runtime
// itself is not to be had; this is a small replacement. NVRAM lives as long as the process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII }

    /// <summary>Text of at most the length it is made with; one character a byte.</summary>
    public class CrestronString
    {
        readonly int maxLength;
        string text = "";

        public CrestronString(CrestronStringEncoding encoding, int maxLength, SplusObject owner) { this.maxLength = maxLength; }

        public void UpdateValue(string value) { text = value.Length > maxLength ? value.Substring(0, maxLength) : value; }

        public override string ToString() { return text; }
    }

    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int index, bool isStructure, bool isMember) { }
    }

    public class SplusStructureBase
    {
        internal FieldInfo[] KeptFields = new FieldInfo[0];

        public SplusStructureBase(SplusObject caller) { }

        /// <summary>Registers the fields marked with SplusStructAttribute; with keep, they are
        /// kept across a restart once the structure is handed to the module as NVRAM.</summary>
        public void PopulateCustomAttributeList(bool keep)
        {
            if (keep)
                KeptFields = GetType().GetFields().Where(f => f.IsDefined(typeof(SplusStructAttribute))).ToArray();
        }
    }

    public class SocketInfo
    {
        public readonly bool ResolveHostName;

        public SocketInfo(int resolveHostName, SplusObject owner) { ResolveHostName = resolveHostName != 0; }
    }

    public static class InitialParametersClass
    {
        public static bool ResolveHostName;
    }

    public abstract class SplusObject
    {
        /// <summary>The NVRAM of every module made, by instance name.</summary>
        static readonly Dictionary<string, SplusStructureBase> Nvram = new Dictionary<string, SplusStructureBase>();

        readonly string instanceName;

        // The joins, by join number, that LogosSplusInitialize fills and the processor wires.
        public readonly Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        public readonly Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
        public readonly Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        public readonly Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
        public readonly Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        public readonly Dictionary<uint, UShortParameter> m_ParameterList = new Dictionary<uint, UShortParameter>();

        protected SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType) { instanceName = InstanceName; }

        public abstract void LogosSplusInitialize();
        public abstract void LogosSimplSharpInitialize();
        public abstract object FunctionMain(object __obj__);

        /// <summary>Handed the module's structure, it gives the kept fields the values they had
        /// in the last module of the same instance name, then keeps this structure.</summary>
        protected SplusStructureBase NVRAM
        {
            set
            {
                lock (Nvram)
                {
                    if (Nvram.TryGetValue(instanceName, out var last))
                        foreach (var kept in value.KeptFields)
                            kept.SetValue(value, kept.GetValue(last));
                    Nvram[instanceName] = value;
                }
            }
        }

        protected void MakeString(CrestronString target, string format, params object[] args) { target.UpdateValue(string.Format(format, args)); }

        protected void MakeString(StringOutput target, string format, params object[] args) { target.Send(string.Format(format, args)); }

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args) { return new SplusExecutionContext(); }

        protected SplusExecutionContext SplusFunctionMainStartCode() { return new SplusExecutionContext(); }

        /// <summary>The processor sets the parameters before it starts FunctionMain, so
        /// initialization is complete by the time this is called.</summary>
        protected void WaitForInitializationComplete() { }

        protected void ObjectCatchHandler(Exception e) { Console.Error.WriteLine($"{instanceName}: {e}"); }

        // A handler or FunctionMain holds nothing that its end must let go of.
        protected void ObjectFinallyHandler() { }

        protected void ObjectFinallyHandler(SignalEventArgs args) { }
    }
}

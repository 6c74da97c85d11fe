/*
 * Turns an analog fader level into a fixed-length serial command for a mixer and echoes the level
 * back as feedback. At startup FunctionMain reads three parameters and builds an eight-character
 * prefix in CCMD from a channel character (CMIDI) and a control character (CCTRLCHNL). Each later
 * change on FDRLVL stores the level in the NVRAM field NLVL. BUILDLVL then appends that level,
 * CMIDI and two trailing characters to the prefix and sends the result out on TOMIXER. BUILDFB
 * copies NLVL to FDRLVLFB after every send and once at startup, so the stored level is reported
 * after a restart without anything being sent to the mixer.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;

namespace UserModule_WELRAFEN_FADER_LEVEL_CONTROL_QU_R0_0
{
    public class UserModuleClass_WELRAFEN_FADER_LEVEL_CONTROL_QU_R0_0 : SplusObject
    {
        /// <summary>
        /// Index numbers under which each input, output and parameter is registered in
        /// LogosSplusInitialize. Inputs and outputs are counted separately, so FDRLVL and FDRLVLFB
        /// can both use 0.
        /// </summary>
        private const uint FDRLVL__AnalogSerialInput__ = 0;
        private const uint FDRLVLFB__AnalogSerialOutput__ = 0;
        private const uint TOMIXER__AnalogSerialOutput__ = 1;
        private const uint CONTROLTYPE__Parameter__ = 10;
        private const uint CONTROLCHNL__Parameter__ = 11;
        private const uint MIDICHNL__Parameter__ = 12;
        
        /// <summary>
        /// Command pieces built once in FunctionMain. CMIDI and CCTRLCHNL each hold a single
        /// computed character, and CCMD holds the prefix that is reused for every level change.
        /// </summary>
        private Crestron.Logos.SplusObjects.CrestronString CMIDI;
        private Crestron.Logos.SplusObjects.CrestronString CCTRLCHNL;
        private Crestron.Logos.SplusObjects.CrestronString CCMD;
        Crestron.Logos.SplusObjects.AnalogInput FDRLVL;
        Crestron.Logos.SplusObjects.AnalogOutput FDRLVLFB;
        Crestron.Logos.SplusObjects.StringOutput TOMIXER;
        UShortParameter CONTROLTYPE;
        UShortParameter CONTROLCHNL;
        UShortParameter MIDICHNL;
        
        /// <summary>
        /// Values kept in nonvolatile memory. NLVL holds the last fader level, so feedback can
        /// report it after a restart.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {

            [SplusStructAttribute(0, false, true)]
            public ushort NLVL = 0;
            
            
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
            
        }
        
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// Wraps CEvent so its boolean results come back as the integers 1 or 0.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() {}
            public new void Close() { base.Close(); }
            public new int Reset() { return base.Reset() ? 1 : 0; }
            public new int Set() { return base.Set() ? 1 : 0; }
            public new int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }	
        /// <summary>
        /// Wraps CMutex with the same boolean-to-integer conversion.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public new void Close() { base.Close(); }
            public new void ReleaseMutex() { base.ReleaseMutex(); }
            public new int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
        
        
        
        /// <summary>
        /// Sends the stored NLVL, not the live input value, to the feedback output.
        /// </summary>
        private void BUILDFB (  SplusExecutionContext __context__ ) 
            { 
            
            __context__.SourceCodeLine = 135;
            FDRLVLFB.Value = _SplusNVRAM.NLVL ; 
            
            }
            
        /// <summary>
        /// Emits one complete command for the current level and then refreshes feedback. It uses
        /// whatever CCMD and CMIDI hold; if they are still empty, the output carries only the level
        /// and the trailing characters.
        /// </summary>
        private void BUILDLVL (  SplusExecutionContext __context__ ) 
            { 
            
            __context__.SourceCodeLine = 140;
            MakeString ( TOMIXER , "{0}{1}{2}&" + "\u0007", CCMD , Functions.Chr ( _SplusNVRAM.NLVL ) , CMIDI ) ; 
            __context__.SourceCodeLine = 141;
            BUILDFB (  __context__  ) ; 
            
            }
            
        /// <summary>
        /// Runs on each analog change of FDRLVL. The level is saved before BUILDLVL runs, so both
        /// the command and the feedback read it from NLVL.
        /// </summary>
        object FDRLVL_OnChange_0 ( Object __EventInfo__ )
        
            { 
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 149;
                _SplusNVRAM.NLVL = FDRLVL.UshortValue ; 
                __context__.SourceCodeLine = 150;
                BUILDLVL (  __context__  ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Runs once after initialization. It derives the control character from CONTROLTYPE and
    /// CONTROLCHNL and the channel character from MIDICHNL, assembles the prefix, and then
    /// publishes the stored level as feedback.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            __context__.SourceCodeLine = 156;
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 158;
            // Each CONTROLTYPE from 1 to 10 picks a base offset (0, 8, 16, 32, 64, 80, 104, 96,
            // 103, 108), and CONTROLCHNL minus one is added to it. For example, type 2 with
            // channel 3 gives 8 + 3 - 1 = 10. Any other type leaves CCTRLCHNL empty, and the
            // prefix then lacks that character.
            switch (CONTROLTYPE.Value) 
            
                { 
                case 1 : 
                    { 
                    __context__.SourceCodeLine = 162;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr ( CONTROLCHNL.Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 163;
                    break ; 
                    } 
                
                case 2 : 
                    { 
                    __context__.SourceCodeLine = 167;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr ( 8 + CONTROLCHNL.Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 168;
                    break ; 
                    } 
                
                case 3 : 
                    { 
                    __context__.SourceCodeLine = 172;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr ( 16 + CONTROLCHNL.Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 173;
                    break ; 
                    } 
                
                case 4 : 
                    { 
                    __context__.SourceCodeLine = 178;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr ( 32 + CONTROLCHNL.Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 179;
                    break ; 
                    } 
                
                case 5 : 
                    { 
                    __context__.SourceCodeLine = 183;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr ( 64 + CONTROLCHNL.Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 184;
                    break ; 
                    } 
                
                case 6 : 
                    { 
                    __context__.SourceCodeLine = 188;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr ( 80 + CONTROLCHNL.Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 189;
                    break ; 
                    } 
                
                case 7 : 
                    { 
                    __context__.SourceCodeLine = 193;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr ( 104 + CONTROLCHNL.Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 194;
                    break ; 
                    } 
                
                case 8 : 
                    { 
                    __context__.SourceCodeLine = 198;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr ( 96 + CONTROLCHNL.Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 199;
                    break ; 
                    } 
                
                case 9 : 
                    { 
                    __context__.SourceCodeLine = 203;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr ( 103 + CONTROLCHNL.Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 204;
                    break ; 
                    } 
                
                case 10 : 
                    { 
                    __context__.SourceCodeLine = 208;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr ( 108 + CONTROLCHNL.Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 209;
                    break ; 
                    } 
                
                }
                
            __context__.SourceCodeLine = 212;
            // MIDI channel 1 gives character 176 and channel 16 gives 191. This character appears
            // three times in the prefix and once more after the level.
            CMIDI  .UpdateValue ( Functions.Chr ( 176 + MIDICHNL.Value - 1 )  ) ; 
            __context__.SourceCodeLine = 214;
            MakeString ( CCMD , "{0}c{1}{2}b" + "\u0017" + "{3}" + "\u0006", CMIDI , CCTRLCHNL , CMIDI , CMIDI ) ; 
            __context__.SourceCodeLine = 216;
            // Reports the level restored from NVRAM without sending a command, so the mixer is
            // only driven once the fader input changes.
            BUILDFB (  __context__  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(); }
        return __obj__;
        }
        
    /// <summary>
    /// Creates the strings, inputs, outputs and parameters and registers each under its index
    /// constant. It also attaches the FDRLVL change handler. The NVRAM structure is created first
    /// and handed to the base class last.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        _SplusNVRAM = new SplusNVRAM( this );
        
        // Capacities are 2, 2 and 12 characters. CMIDI and CCTRLCHNL each need one character, and
        // CCMD needs 8.
        CMIDI  = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 2, this );
        CCTRLCHNL  = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 2, this );
        CCMD  = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 12, this );
        
        FDRLVL = new Crestron.Logos.SplusObjects.AnalogInput( FDRLVL__AnalogSerialInput__, this );
        m_AnalogInputList.Add( FDRLVL__AnalogSerialInput__, FDRLVL );
        
        FDRLVLFB = new Crestron.Logos.SplusObjects.AnalogOutput( FDRLVLFB__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( FDRLVLFB__AnalogSerialOutput__, FDRLVLFB );
        
        TOMIXER = new Crestron.Logos.SplusObjects.StringOutput( TOMIXER__AnalogSerialOutput__, this );
        m_StringOutputList.Add( TOMIXER__AnalogSerialOutput__, TOMIXER );
        
        CONTROLTYPE = new UShortParameter( CONTROLTYPE__Parameter__, this );
        m_ParameterList.Add( CONTROLTYPE__Parameter__, CONTROLTYPE );
        
        CONTROLCHNL = new UShortParameter( CONTROLCHNL__Parameter__, this );
        m_ParameterList.Add( CONTROLCHNL__Parameter__, CONTROLCHNL );
        
        MIDICHNL = new UShortParameter( MIDICHNL__Parameter__, this );
        m_ParameterList.Add( MIDICHNL__Parameter__, MIDICHNL );
        
        
        // This handler is the only path that calls BUILDLVL, and so the only one that writes to
        // TOMIXER.
        FDRLVL.OnAnalogChange.Add( new InputChangeHandlerWrapper( FDRLVL_OnChange_0, false ) );
        
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    public UserModuleClass_WELRAFEN_FADER_LEVEL_CONTROL_QU_R0_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    
    
    private static CCriticalSection g_criticalSection = new CCriticalSection();
    
    
    
    
    
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise, matching the integer results of the wrappers above.
    /// </summary>
    public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
}

}

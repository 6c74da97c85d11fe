/*
 * Keeps a persistent on/off state for one assignment and sends a fixed byte string for that state
 * to a mixer. At startup, FunctionMain reads three parameters and builds two 12-character strings,
 * one for on and one for off, which differ only in a single byte. Push events on the on and off
 * inputs, and release events on the toggle input, each update the stored state. Each then calls
 * BUILDASSIGN, which sends the matching string and refreshes both feedback outputs through
 * BUILDFB. The state lives in NVRAM, so startup only restores feedback and sends nothing.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_TALNODEX
{
    public class UserModuleClass_TALNODEX : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// Holds values that persist in nonvolatile memory, so NSTATE survives a restart and
        /// FunctionMain can rebuild feedback from it.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            /// <summary>
            /// The handlers only write 0 or 1 here, with 1 meaning on. BUILDASSIGN sends nothing
            /// for any other value.
            /// </summary>
            [SplusStructAttribute(0, false, true)]
            public ushort NSTATE = 0;
            
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
        }
        
        /// <summary>
        /// Created in LogosSplusInitialize and handed to the base class as NVRAM, so it must exist
        /// before any event handler or FunctionMain reads NSTATE.
        /// </summary>
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// Wraps the platform event and turns its boolean results into 1 or 0 integers.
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
       /// Wraps the platform mutex in the same way, returning 1 or 0 from WaitForMutex.
       /// </summary>
       public class __CMutex__ : CMutex
       {
            public __CMutex__() {}
            public new void Close() { base.Close(); }
            public new void ReleaseMutex() { base.ReleaseMutex(); }
            public new int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        } 
        
        DigitalInput ASSIGNON;
        DigitalInput ASSIGNOFF;
        DigitalInput ASSIGNTOGGLE;
        DigitalOutput ASSIGNONFB;
        DigitalOutput ASSIGNOFFFB;
        StringOutput TOMIXER;
        /// <summary>
        /// Set per instance at load time. CONTROLTYPE picks an offset, CONTROLCHNL is added to it,
        /// and MIDICHNL is added to 176. Each sum drops 1, so the value 1 maps to the base.
        /// </summary>
        UShortParameter CONTROLTYPE;
        UShortParameter CONTROLCHNL;
        UShortParameter MIDICHNL;
        /// <summary>
        /// These are filled once in FunctionMain. CMIDI and CCTRLCHNL each hold one character, and
        /// CONTX and COFFTX hold the finished 12-character on and off strings.
        /// </summary>
        CrestronString CMIDI;
        CrestronString CCTRLCHNL;
        CrestronString CONTX;
        CrestronString COFFTX;
        
        /// <summary>
        /// These indices tie each signal to its slot in the base class lists. The parameters start
        /// at 10.
        /// </summary>
        const uint ASSIGNON__DigitalInput__ = 0;
        const uint ASSIGNOFF__DigitalInput__ = 1;
        const uint ASSIGNTOGGLE__DigitalInput__ = 2;
        const uint ASSIGNONFB__DigitalOutput__ = 0;
        const uint ASSIGNOFFFB__DigitalOutput__ = 1;
        const uint TOMIXER__AnalogSerialOutput__ = 0;
        const uint CONTROLTYPE__Parameter__ = 10;
        const uint CONTROLCHNL__Parameter__ = 11;
        const uint MIDICHNL__Parameter__ = 12;
        
        /// <summary>
        /// Drives the two feedback outputs as opposites. NSTATE 1 gives on feedback 1 and off
        /// feedback 0, and NSTATE 0 gives the reverse.
        /// </summary>
        private void BUILDFB (SplusExecutionContext __context__) 
            { 
            __context__.SourceCodeLine = 133;
            ASSIGNONFB  .Value = _SplusNVRAM.NSTATE ; 
            __context__.SourceCodeLine = 134;
            ASSIGNOFFFB  .Value = Functions.Not( _SplusNVRAM.NSTATE ) ; 
            
            }
            
        /// <summary>
        /// Sends COFFTX when NSTATE is 0 and CONTX when it is 1, and sends nothing for any other
        /// value. Feedback is refreshed in every case.
        /// </summary>
        private void BUILDASSIGN (SplusExecutionContext __context__) 
            { 
            __context__.SourceCodeLine = 139;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (_SplusNVRAM.NSTATE == 0))  ) ) 
                { 
                __context__.SourceCodeLine = 140;
                MakeString ( TOMIXER , "{0}", COFFTX ) ; 
                } 
            
            else 
                {
                __context__.SourceCodeLine = 141;
                // This second test means a value other than 0 or 1 falls through without sending.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (_SplusNVRAM.NSTATE == 1))  ) ) 
                    { 
                    __context__.SourceCodeLine = 142;
                    MakeString ( TOMIXER , "{0}", CONTX ) ; 
                    } 
                
                } 
            
            __context__.SourceCodeLine = 143;
            // Runs after the send, so feedback follows the same state that was just transmitted.
            BUILDFB ( __context__ ) ; 
            
            }
            
        /// <summary>
        /// Forces the state on. A repeated push sends the on string again even if the state was
        /// already on.
        /// </summary>
        object ASSIGNON_OnPush_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                // Sets up the execution context for this event. The finally handler below always
                // runs to end the event, even if the body throws.
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 151;
                _SplusNVRAM.NSTATE = 1 ; 
                __context__.SourceCodeLine = 152;
                BUILDASSIGN ( __context__ ) ; 
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    
    /// <summary>
    /// Forces the state off, resending the off string on every push.
    /// </summary>
    object ASSIGNOFF_OnPush_1 ( Object __EventInfo__ )
    { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            __context__.SourceCodeLine = 156;
            _SplusNVRAM.NSTATE = 0 ; 
            __context__.SourceCodeLine = 157;
            BUILDASSIGN ( __context__ ) ; 
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        
    }
    
    
    /// <summary>
    /// Fires on release, not push. Not maps 0 to 1 and any nonzero value to 0, so the state flips
    /// between 0 and 1.
    /// </summary>
    object ASSIGNTOGGLE_OnRelease_2 ( Object __EventInfo__ )
    { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            __context__.SourceCodeLine = 161;
            _SplusNVRAM.NSTATE = (ushort) ( Functions.Not( _SplusNVRAM.NSTATE ) ) ; 
            __context__.SourceCodeLine = 162;
            BUILDASSIGN ( __context__ ) ; 
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        
    }
    
    
    /// <summary>
    /// Builds the outgoing strings once from the parameters, which do not change at runtime, and
    /// then restores feedback.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            __context__.SourceCodeLine = 168;
            // Waits until signals and parameters are initialized, so the parameter values read
            // below are valid.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 170;
            // Each type adds a fixed offset to CONTROLCHNL minus 1. For example, type 2 with
            // channel 3 gives Chr(8+3-1) = Chr(10). A type outside 1 to 10 matches no case, and
            // CCTRLCHNL keeps its prior value.
            switch (CONTROLTYPE  .Value) 
                { 
                case 1 :
                    { 
                    __context__.SourceCodeLine = 174;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr(((CONTROLCHNL  .Value - 1)))  ) ; 
                    __context__.SourceCodeLine = 175;
                    break ; 
                    } 
                
                case 2 :
                    { 
                    __context__.SourceCodeLine = 179;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr(((8 + CONTROLCHNL  .Value) - 1))  ) ; 
                    __context__.SourceCodeLine = 180;
                    break ; 
                    } 
                
                case 3 :
                    { 
                    __context__.SourceCodeLine = 184;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr(((16 + CONTROLCHNL  .Value) - 1))  ) ; 
                    __context__.SourceCodeLine = 185;
                    break ; 
                    } 
                
                case 4 :
                    { 
                    __context__.SourceCodeLine = 190;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr(((32 + CONTROLCHNL  .Value) - 1))  ) ; 
                    __context__.SourceCodeLine = 191;
                    break ; 
                    } 
                
                case 5 :
                    { 
                    __context__.SourceCodeLine = 195;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr(((64 + CONTROLCHNL  .Value) - 1))  ) ; 
                    __context__.SourceCodeLine = 196;
                    break ; 
                    } 
                
                case 6 :
                    { 
                    __context__.SourceCodeLine = 200;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr(((80 + CONTROLCHNL  .Value) - 1))  ) ; 
                    __context__.SourceCodeLine = 201;
                    break ; 
                    } 
                
                case 7 :
                    { 
                    __context__.SourceCodeLine = 205;
                    // Type 7 uses offset 104 and type 8 uses 96, so the offsets do not rise with
                    // the type number from here on.
                    CCTRLCHNL  .UpdateValue ( Functions.Chr(((104 + CONTROLCHNL  .Value) - 1))  ) ; 
                    __context__.SourceCodeLine = 206;
                    break ; 
                    } 
                
                case 8 :
                    { 
                    __context__.SourceCodeLine = 210;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr(((96 + CONTROLCHNL  .Value) - 1))  ) ; 
                    __context__.SourceCodeLine = 211;
                    break ; 
                    } 
                
                case 9 :
                    { 
                    __context__.SourceCodeLine = 215;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr(((103 + CONTROLCHNL  .Value) - 1))  ) ; 
                    __context__.SourceCodeLine = 216;
                    break ; 
                    } 
                
                case 10 :
                    { 
                    __context__.SourceCodeLine = 220;
                    CCTRLCHNL  .UpdateValue ( Functions.Chr(((108 + CONTROLCHNL  .Value) - 1))  ) ; 
                    __context__.SourceCodeLine = 221;
                    break ; 
                    } 
                
                } 
            
            __context__.SourceCodeLine = 224;
            // MIDICHNL 1 gives Chr(176), and each higher channel adds 1.
            CMIDI  .UpdateValue ( Functions.Chr( ((176 + MIDICHNL  .Value) - 1) )  ) ; 
            __context__.SourceCodeLine = 226;
            // The result is CMIDI, 'c', CCTRLCHNL, CMIDI, 'b', a control byte, CMIDI, two control
            // bytes, CMIDI, '&' and a control byte. That is exactly 12 characters, which fills
            // CONTX's declared capacity.
            MakeString ( CONTX , "{0}c{1}{2}b\u0018{3}\u0006\u0001{4}&\u0007", CMIDI , CCTRLCHNL , CMIDI ,
                CMIDI , CMIDI ) ; 
            __context__.SourceCodeLine = 228;
            MakeString ( COFFTX , "{0}c{1}{2}b\u0018{3}\u0006\u0000{4}&\u0007", CMIDI , CCTRLCHNL , CMIDI ,
                CMIDI , CMIDI ) ; 
            __context__.SourceCodeLine = 230;
            // Only feedback is rebuilt here, not the send. A restart reflects the stored NSTATE on
            // the outputs without transmitting anything to the mixer.
            BUILDFB ( __context__ ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( ); }
        return __obj__;
        
        }
        
        
    /// <summary>
    /// Creates the persistent structure and the strings, registers every signal and parameter under
    /// its index, attaches the three event handlers, and finally publishes the NVRAM structure.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        _SplusNVRAM = new SplusNVRAM( this );
        
        // Each capacity is the exact number of characters FunctionMain writes: 1 for CMIDI and
        // CCTRLCHNL, and 12 for each built string.
        CMIDI  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 2, this );
        CCTRLCHNL  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 2, this );
        CONTX  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 12, this );
        COFFTX  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 12, this );
        
        ASSIGNON = new DigitalInput( ASSIGNON__DigitalInput__, this );
        m_DigitalInputList.Add( ASSIGNON__DigitalInput__, ASSIGNON );
        
        ASSIGNOFF = new DigitalInput( ASSIGNOFF__DigitalInput__, this );
        m_DigitalInputList.Add( ASSIGNOFF__DigitalInput__, ASSIGNOFF );
        
        ASSIGNTOGGLE = new DigitalInput( ASSIGNTOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( ASSIGNTOGGLE__DigitalInput__, ASSIGNTOGGLE );
        
        ASSIGNONFB = new DigitalOutput( ASSIGNONFB__DigitalOutput__, this );
        m_DigitalOutputList.Add( ASSIGNONFB__DigitalOutput__, ASSIGNONFB );
        
        ASSIGNOFFFB = new DigitalOutput( ASSIGNOFFFB__DigitalOutput__, this );
        m_DigitalOutputList.Add( ASSIGNOFFFB__DigitalOutput__, ASSIGNOFFFB );
        
        TOMIXER = new StringOutput( TOMIXER__AnalogSerialOutput__, this );
        m_StringOutputList.Add( TOMIXER__AnalogSerialOutput__, TOMIXER );
        
        CONTROLTYPE = new UShortParameter( CONTROLTYPE__Parameter__, this );
        m_ParameterList.Add( CONTROLTYPE__Parameter__, CONTROLTYPE );
        
        CONTROLCHNL = new UShortParameter( CONTROLCHNL__Parameter__, this );
        m_ParameterList.Add( CONTROLCHNL__Parameter__, CONTROLCHNL );
        
        MIDICHNL = new UShortParameter( MIDICHNL__Parameter__, this );
        m_ParameterList.Add( MIDICHNL__Parameter__, MIDICHNL );
        
        
        ASSIGNON.OnDigitalPush.Add( new InputChangeHandlerWrapper( ASSIGNON_OnPush_0, false ) );
        ASSIGNOFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( ASSIGNOFF_OnPush_1, false ) );
        // Toggle is attached to the release event, unlike on and off, which act on push.
        ASSIGNTOGGLE.OnDigitalRelease.Add( new InputChangeHandlerWrapper( ASSIGNTOGGLE_OnRelease_2, false ) );
        
        // The attribute list is prepared before the structure is assigned to NVRAM.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    public override void LogosSimplSharpInitialize()
    {
        
    }
    
    public UserModuleClass_TALNODEX ( string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    /// <summary>
    /// Returns 1 for null and 0 otherwise, giving an integer result instead of a boolean.
    /// </summary>
    public int IsNull( object obj ){ return ( obj == null ) ? 1 : 0; }
    
}

}

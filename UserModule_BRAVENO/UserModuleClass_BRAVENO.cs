/*
 * Drives a two-state assignment from three digital inputs and sends one of two prebuilt byte
 * strings on the TOMIXER serial output. At startup FunctionMain reads five numeric parameters,
 * builds a one-byte CMIDI value and two one-byte channel values, and then builds the CONTX and
 * COFFTX strings from them. After that, the ASSIGNON, ASSIGNOFF and ASSIGNTOGGLE handlers write
 * the shared NSTATE field and call BUILDASSIGN. BUILDASSIGN sends the string that matches NSTATE
 * and then refreshes the two feedback outputs through BUILDFB. The strings must be built before
 * any handler runs, or TOMIXER receives whatever CONTX or COFFTX held at that time.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_BRAVENO
{
    /// <summary>
    /// S+ module class. LogosSplusInitialize creates the signals and buffers, and the framework
    /// then runs FunctionMain and the registered event handlers against them.
    /// </summary>
    public class UserModuleClass_BRAVENO : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        /// <summary>
        /// Each signal kind has its own index numbering, so an index of 0 appears once for inputs,
        /// once for outputs and once for the string output. Parameters use indexes 10 through 14.
        /// </summary>
        private const uint ASSIGNON__DigitalInput__ = 0;
        private const uint ASSIGNOFF__DigitalInput__ = 1;
        private const uint ASSIGNTOGGLE__DigitalInput__ = 2;
        private const uint ASSIGNONFB__DigitalOutput__ = 0;
        private const uint ASSIGNOFFFB__DigitalOutput__ = 1;
        private const uint TOMIXER__AnalogSerialOutput__ = 0;
        private const uint INCONTROLTYPE__Parameter__ = 10;
        private const uint INCONTROLCHNL__Parameter__ = 11;
        private const uint OUTCONTROLTYPE__Parameter__ = 12;
        private const uint OUTCONTROLCHNL__Parameter__ = 13;
        private const uint MIDICHNL__Parameter__ = 14;
        DigitalInput ASSIGNON;
        DigitalInput ASSIGNOFF;
        DigitalInput ASSIGNTOGGLE;
        DigitalOutput ASSIGNONFB;
        DigitalOutput ASSIGNOFFFB;
        StringOutput TOMIXER;
        UShortParameter INCONTROLTYPE;
        UShortParameter INCONTROLCHNL;
        UShortParameter OUTCONTROLTYPE;
        UShortParameter OUTCONTROLCHNL;
        UShortParameter MIDICHNL;
        /// <summary>
        /// Holds the single byte computed from MIDICHNL. It is copied into the string in four
        /// places.
        /// </summary>
        CrestronString CMIDI;
        /// <summary>
        /// Index 1 holds the byte derived from the input type and channel, and index 2 holds the
        /// byte derived from the output type and channel.
        /// </summary>
        CrestronString[] CCTRLCHNL;
        CrestronString CONTX;
        CrestronString COFFTX;
        /// <summary>
        /// Structure registered as the module's NVRAM in LogosSplusInitialize, so NSTATE is kept
        /// there rather than in an ordinary field.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
            public class SplusNVRAM : SplusStructureBase
            {
            
            /// <summary>
            /// Assignment state. The handlers only ever store 0 or 1 here: ON stores 1, OFF stores
            /// 0, and Not of a 0 or 1 value yields the other one.
            /// </summary>
            [SplusStructAttribute(0, false, true)]
                public ushort NSTATE = 0;
            
            
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
        }
        
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// Wraps CEvent so that Reset, Set and Wait return 1 or 0 instead of bool, matching the
        /// integer truth values S+ code expects.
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
            /// Same bool-to-integer wrapping for CMutex: WaitForMutex returns 1 on success and 0
            /// otherwise.
            /// </summary>
            public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public new void Close() { base.Close(); }
            public new void ReleaseMutex() { base.ReleaseMutex(); }
            public new int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
        /// <summary>
        /// Returns 1 for a null reference and 0 for any other value, rather than a bool.
        /// </summary>
        public int IsNull( object obj )
        {
            return (obj == null) ? 1 : 0;
        }
        
        /// <summary>
        /// Drives the two feedback outputs from NSTATE. With a state of 0 or 1, exactly one of them
        /// is high: a state of 1 gives ON=1 and OFF=0.
        /// </summary>
        private void BUILDFB (  SplusExecutionContext __context__ ) 
            { 
            
            __context__.SourceCodeLine = 173;
            ASSIGNONFB  .Value = _SplusNVRAM.NSTATE ; 
            __context__.SourceCodeLine = 174;
            ASSIGNOFFFB  .Value = Functions.Not( _SplusNVRAM.NSTATE ) ; 
            
            }
            
        /// <summary>
        /// Sends COFFTX for state 0 or CONTX for state 1. For any other value it sends nothing, but
        /// the feedback outputs are still refreshed.
        /// </summary>
        private void BUILDASSIGN (  SplusExecutionContext __context__ ) 
            { 
            
            __context__.SourceCodeLine = 179;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (_SplusNVRAM.NSTATE == 0) )  ) ) 
                {
                __context__.SourceCodeLine = 180;
                MakeString ( TOMIXER , "{0}", COFFTX ) ; 
                }
            
            else 
                { 
                __context__.SourceCodeLine = 181;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (_SplusNVRAM.NSTATE == 1) )  ) ) 
                    {
                    __context__.SourceCodeLine = 182;
                    MakeString ( TOMIXER , "{0}", CONTX ) ; 
                    }
                
                }
            
            // Feedback is updated after the string is queued, so the feedback outputs always
            // follow the state that was just sent.
            __context__.SourceCodeLine = 183;
            BUILDFB ( __context__ ) ; 
            
            }
            
        /// <summary>
        /// Sets the state to on and resends. A push while the state is already on sends CONTX again
        /// rather than being ignored.
        /// </summary>
        object ASSIGNON_OnPush_0 ( Object __EventInfo__ )
        
            { 
            var __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 191;
                _SplusNVRAM.NSTATE = 1 ; 
                __context__.SourceCodeLine = 192;
                BUILDASSIGN ( __context__ ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    
    /// <summary>
    /// Sets the state to off and resends COFFTX, even if the state was already off.
    /// </summary>
    object ASSIGNOFF_OnPush_1 ( Object __EventInfo__ )
        
            { 
            var __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 196;
                _SplusNVRAM.NSTATE = 0 ; 
                __context__.SourceCodeLine = 197;
                BUILDASSIGN ( __context__ ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    
    /// <summary>
    /// Fires on release rather than on push. It flips the state, for example 1 becomes 0, and then
    /// sends the string for the new state.
    /// </summary>
    object ASSIGNTOGGLE_OnRelease_2 ( Object __EventInfo__ )
        
            { 
            var __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 201;
                _SplusNVRAM.NSTATE = (ushort) ( Functions.Not( _SplusNVRAM.NSTATE ) ) ; 
                __context__.SourceCodeLine = 202;
                BUILDASSIGN ( __context__ ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Runs once at startup. It turns the parameters into the channel bytes, builds both strings,
    /// and sets the feedback outputs from the stored state without sending anything on TOMIXER.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 208;
            // The parameter values are read only after this call returns, so they hold their
            // configured values before any byte is computed.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 210;
            // Each input type adds its own offset to the channel minus 1. For example, type 3 with
            // channel 2 gives Chr(16 + 2 - 1) = Chr(17). A type outside 1 to 10 leaves
            // CCTRLCHNL[1] as it was.
            switch ( INCONTROLTYPE  .Value)
            
                { 
                case 1 : 
                    
                    {
                    __context__.SourceCodeLine = 214;
                    CCTRLCHNL [ 1]  .UpdateValue ( Functions.Chr ( INCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 215;
                    break ; 
                    }
                
                case 2 : 
                    
                    {
                    __context__.SourceCodeLine = 219;
                    CCTRLCHNL [ 1]  .UpdateValue ( Functions.Chr ( 8 + INCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 220;
                    break ; 
                    }
                
                case 3 : 
                    
                    {
                    __context__.SourceCodeLine = 224;
                    CCTRLCHNL [ 1]  .UpdateValue ( Functions.Chr ( 16 + INCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 225;
                    break ; 
                    }
                
                case 4 : 
                    
                    {
                    __context__.SourceCodeLine = 229;
                    CCTRLCHNL [ 1]  .UpdateValue ( Functions.Chr ( 32 + INCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 230;
                    break ; 
                    }
                
                case 5 : 
                    
                    {
                    __context__.SourceCodeLine = 234;
                    CCTRLCHNL [ 1]  .UpdateValue ( Functions.Chr ( 64 + INCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 235;
                    break ; 
                    }
                
                case 6 : 
                    
                    {
                    __context__.SourceCodeLine = 239;
                    CCTRLCHNL [ 1]  .UpdateValue ( Functions.Chr ( 80 + INCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 240;
                    break ; 
                    }
                
                case 7 : 
                    
                    {
                    __context__.SourceCodeLine = 244;
                    CCTRLCHNL [ 1]  .UpdateValue ( Functions.Chr ( 104 + INCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 245;
                    break ; 
                    }
                
                case 8 : 
                    
                    {
                    __context__.SourceCodeLine = 249;
                    // The offsets for types 7 to 10 are 104, 96, 103 and 108, so they do not rise
                    // with the type number.
                    CCTRLCHNL [ 1]  .UpdateValue ( Functions.Chr ( 96 + INCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 250;
                    break ; 
                    }
                
                case 9 : 
                    
                    {
                    __context__.SourceCodeLine = 254;
                    CCTRLCHNL [ 1]  .UpdateValue ( Functions.Chr ( 103 + INCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 255;
                    break ; 
                    }
                
                case 10 : 
                    
                    {
                    __context__.SourceCodeLine = 259;
                    CCTRLCHNL [ 1]  .UpdateValue ( Functions.Chr ( 108 + INCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 260;
                    break ; 
                    }
                
                } 
                
            __context__.SourceCodeLine = 263;
            // Each output type adds its own offset to the output channel minus 1. For example,
            // type 4 with channel 3 gives Chr(8 + 3 - 1) = Chr(10). A type outside 1 to 5 leaves
            // CCTRLCHNL[2] unchanged.
            switch ( OUTCONTROLTYPE  .Value)
            
                { 
                case 1 : 
                    
                    {
                    __context__.SourceCodeLine = 267;
                    CCTRLCHNL [ 2]  .UpdateValue ( Functions.Chr ( OUTCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 268;
                    break ; 
                    }
                
                case 2 : 
                    
                    {
                    __context__.SourceCodeLine = 272;
                    // Type 2 ignores OUTCONTROLCHNL and always stores Chr(7).
                    CCTRLCHNL [ 2]  .UpdateValue ( Functions.Chr ( 7 ) ) ; 
                    __context__.SourceCodeLine = 273;
                    break ; 
                    }
                
                case 3 : 
                    
                    {
                    __context__.SourceCodeLine = 277;
                    CCTRLCHNL [ 2]  .UpdateValue ( Functions.Chr ( 16 + OUTCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 278;
                    break ; 
                    }
                
                case 4 : 
                    
                    {
                    __context__.SourceCodeLine = 282;
                    CCTRLCHNL [ 2]  .UpdateValue ( Functions.Chr ( 8 + OUTCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 283;
                    break ; 
                    }
                
                case 5 : 
                    
                    {
                    __context__.SourceCodeLine = 287;
                    CCTRLCHNL [ 2]  .UpdateValue ( Functions.Chr ( 12 + OUTCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 288;
                    break ; 
                    }
                
                } 
                
            __context__.SourceCodeLine = 291;
            // Channel 1 gives Chr(176) and channel 3 gives Chr(178).
            CMIDI  .UpdateValue ( Functions.Chr ( 176 + MIDICHNL  .Value - 1 )  ) ; 
            __context__.SourceCodeLine = 293;
            // The format produces 12 characters: six substituted bytes plus six literal ones. That
            // exactly fills the 12-character capacity given to CONTX and COFFTX.
            MakeString ( CONTX , "{0}c{1}{2}bU{3}\u0006\u0001{4}&{5}", CMIDI , CCTRLCHNL [ 1 ] , CMIDI , CMIDI , CMIDI , CCTRLCHNL [ 2 ] ) ; 
            __context__.SourceCodeLine = 295;
            MakeString ( COFFTX , "{0}c{1}{2}bU{3}\u0006\u0000{4}&{5}", CMIDI , CCTRLCHNL [ 1 ] , CMIDI , CMIDI , CMIDI , CCTRLCHNL [ 2 ] ) ; 
            __context__.SourceCodeLine = 297;
            // Only the feedback is set here, not BUILDASSIGN, so a restart shows the stored state
            // on ASSIGNONFB and ASSIGNOFFFB without transmitting.
            BUILDFB ( __context__ ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(); }
        return __obj__; 
        
        }
        
    /// <summary>
    /// Creates the NVRAM structure, the string buffers and every signal, and registers each signal
    /// under its index constant. It then attaches the handlers and finally hands the NVRAM
    /// structure to the base class.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        _SplusNVRAM = new SplusNVRAM( this );
        
        // Each capacity matches what is written into the buffer: one byte for CMIDI and the
        // channel entries, and 12 bytes for each full string.
        CMIDI  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 2, this );
        CONTX  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 12, this );
        COFFTX  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 12, this );
        // Three entries are allocated so that indexes 1 and 2 can be used directly.
        CCTRLCHNL  = new CrestronString[ 3 ];
        for( uint i = 0; i < 3; i++ )
            CCTRLCHNL [i] = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 2, this );
        ASSIGNON = new Crestron.Logos.SplusObjects.DigitalInput( ASSIGNON__DigitalInput__, this );
        m_DigitalInputList.Add( ASSIGNON__DigitalInput__, ASSIGNON );
        
        ASSIGNOFF = new Crestron.Logos.SplusObjects.DigitalInput( ASSIGNOFF__DigitalInput__, this );
        m_DigitalInputList.Add( ASSIGNOFF__DigitalInput__, ASSIGNOFF );
        
        ASSIGNTOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( ASSIGNTOGGLE__DigitalInput__, this );
        m_DigitalInputList.Add( ASSIGNTOGGLE__DigitalInput__, ASSIGNTOGGLE );
        
        ASSIGNONFB = new Crestron.Logos.SplusObjects.DigitalOutput( ASSIGNONFB__DigitalOutput__, this );
        m_DigitalOutputList.Add( ASSIGNONFB__DigitalOutput__, ASSIGNONFB );
        
        ASSIGNOFFFB = new Crestron.Logos.SplusObjects.DigitalOutput( ASSIGNOFFFB__DigitalOutput__, this );
        m_DigitalOutputList.Add( ASSIGNOFFFB__DigitalOutput__, ASSIGNOFFFB );
        
        TOMIXER = new Crestron.Logos.SplusObjects.StringOutput( TOMIXER__AnalogSerialOutput__, this );
        m_StringOutputList.Add( TOMIXER__AnalogSerialOutput__, TOMIXER );
        
        INCONTROLTYPE = new Crestron.Logos.SplusObjects.UShortParameter( INCONTROLTYPE__Parameter__, this );
        m_ParameterList.Add( INCONTROLTYPE__Parameter__, INCONTROLTYPE );
        
        INCONTROLCHNL = new Crestron.Logos.SplusObjects.UShortParameter( INCONTROLCHNL__Parameter__, this );
        m_ParameterList.Add( INCONTROLCHNL__Parameter__, INCONTROLCHNL );
        
        OUTCONTROLTYPE = new Crestron.Logos.SplusObjects.UShortParameter( OUTCONTROLTYPE__Parameter__, this );
        m_ParameterList.Add( OUTCONTROLTYPE__Parameter__, OUTCONTROLTYPE );
        
        OUTCONTROLCHNL = new Crestron.Logos.SplusObjects.UShortParameter( OUTCONTROLCHNL__Parameter__, this );
        m_ParameterList.Add( OUTCONTROLCHNL__Parameter__, OUTCONTROLCHNL );
        
        MIDICHNL = new Crestron.Logos.SplusObjects.UShortParameter( MIDICHNL__Parameter__, this );
        m_ParameterList.Add( MIDICHNL__Parameter__, MIDICHNL );
        
        // ON and OFF react to the rising edge, while TOGGLE reacts to the falling edge.
        ASSIGNON.OnDigitalPush.Add( new InputChangeHandlerWrapper( ASSIGNON_OnPush_0, false ) );
        ASSIGNOFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( ASSIGNOFF_OnPush_1, false ) );
        ASSIGNTOGGLE.OnDigitalRelease.Add( new InputChangeHandlerWrapper( ASSIGNTOGGLE_OnRelease_2, false ) );
        
        // NVRAM attributes are filled in only after NSTATE exists on the new structure, and before
        // the structure is assigned to the base NVRAM property.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
    
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    /// <summary>
    /// Passes the instance name, reference ID and string encoding to SplusObject. All signal and
    /// buffer setup happens later, in LogosSplusInitialize.
    /// </summary>
    public UserModuleClass_BRAVENO ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}
    
    
    }
    
}

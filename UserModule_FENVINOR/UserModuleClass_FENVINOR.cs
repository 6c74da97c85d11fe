/*
 * Turns an analog send level into a serial command for a mixer and echoes the level back as analog
 * feedback. At startup FunctionMain waits for initialization and turns the five parameters into
 * one-character codes. It then builds a fixed command prefix and suffix from those codes. Each
 * change on SENDLVL stores the level in the NVRAM structure. BUILDLVL then sends that level as one
 * character between the prefix and suffix on TOMIXER, and BUILDFB copies the stored level to
 * SENDLVLFB. The prefix and suffix are built only in FunctionMain, so parameter values reach the
 * command only through that startup pass.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_FENVINOR
{
    public class UserModuleClass_FENVINOR : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        
        /// <summary>
        /// These indexes are the keys used with m_AnalogInputList, m_AnalogOutputList,
        /// m_StringOutputList and m_ParameterList in LogosSplusInitialize, so each constant must
        /// match the signal it is paired with there.
        /// </summary>
        const uint SENDLVL__AnalogSerialInput__ = 0;
        const uint SENDLVLFB__AnalogSerialOutput__ = 0;
        const uint TOMIXER__AnalogSerialOutput__ = 1;
        const uint INCONTROLTYPE__Parameter__ = 10;
        const uint INCONTROLCHNL__Parameter__ = 11;
        const uint OUTCONTROLTYPE__Parameter__ = 12;
        const uint OUTCONTROLCHNL__Parameter__ = 13;
        const uint MIDICHNL__Parameter__ = 14;
        
        AnalogInput SENDLVL;
        AnalogOutput SENDLVLFB;
        StringOutput TOMIXER;
        UShortParameter INCONTROLTYPE;
        UShortParameter INCONTROLCHNL;
        UShortParameter OUTCONTROLTYPE;
        UShortParameter OUTCONTROLCHNL;
        UShortParameter MIDICHNL;
        /// <summary>
        /// CMIDI holds the one character derived from MIDICHNL. It appears three times in the
        /// prefix and once in the suffix.
        /// </summary>
        CrestronString CMIDI;
        /// <summary>
        /// Only elements 1 and 2 are written: 1 from the input type and channel, 2 from the output
        /// type and channel; element 0 is allocated but never filled.
        /// </summary>
        CrestronString [] CCTRLCHNL;
        /// <summary>
        /// CCMDPRE and CCMDPOST are built once in FunctionMain and read by BUILDLVL on every level
        /// change.
        /// </summary>
        CrestronString CCMDPRE;
        CrestronString CCMDPOST;
        
        /// <summary>
        /// NLVL keeps the last level received; BUILDLVL and BUILDFB read it instead of SENDLVL, so
        /// startup feedback comes from the stored value.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            public SplusNVRAM( SplusObject __caller__ ) : base ( __caller__ ) {}
            
            [SplusStructAttribute(0, false, true)]
            public ushort NLVL = 0;
            
        }
        
        SplusNVRAM _SplusNVRAM = null;
        
        /// <summary>
        /// Wraps CEvent so Reset, Set and Wait report 1 or 0 instead of a bool.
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
        /// Wraps CMutex so WaitForMutex reports 1 or 0 instead of a bool.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() {}
            public new void Close() { base.Close(); }
            public new void ReleaseMutex() { base.ReleaseMutex(); }
            public new int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
            
        /// <summary>
        /// Returns 1 for null and 0 otherwise.
        /// </summary>
        public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }
        
        
        /// <summary>
        /// The level is stored before BUILDLVL runs because BUILDLVL and BUILDFB read
        /// _SplusNVRAM.NLVL, not the input; swapping the two steps would send and echo the previous
        /// level. Exceptions go to ObjectCatchHandler, and the finally block runs either way.
        /// </summary>
        object SENDLVL_OnChange_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 186;
                _SplusNVRAM.NLVL = SENDLVL  .UshortValue ; 
                __context__.SourceCodeLine = 187;
                BUILDLVL (  __context__  ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    private void BUILDFB (  SplusExecutionContext __context__ ) 
        { 
        __context__.SourceCodeLine = 172;
        // Because the feedback reads the stored value, it always matches the level last placed in
        // the command.
        SENDLVLFB  .Value = _SplusNVRAM.NLVL ; 
        
        }
        
    private void BUILDLVL (  SplusExecutionContext __context__ ) 
        { 
        __context__.SourceCodeLine = 177;
        // Example: with the prefix built from MIDI channel 1, a level of 100 sends the eight
        // prefix characters, then Chr(100), then Chr(176), '&' and the output control character.
        MakeString ( TOMIXER , "{0}{1}{2}", CCMDPRE , Functions.Chr ( _SplusNVRAM.NLVL ) , CCMDPOST ) ; 
        __context__.SourceCodeLine = 178;
        BUILDFB (  __context__  ) ; 
        
        }
        
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 193;
            // Parameters are read only after this call returns.
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 195;
            // Each input type picks a base added to the channel minus 1: 1→0, 2→8, 3→16, 4→32,
            // 5→64, 6→80, 7→104, 8→96, 9→103, 10→108. For example, type 3 with channel 2 gives
            // Chr(16 + 1) = Chr(17). A type outside 1–10 matches no case and leaves CCTRLCHNL[1]
            // as constructed.
            switch ( INCONTROLTYPE  .Value ) 
            
                { 
                case 1 : 
                
                    {
                    __context__.SourceCodeLine = 199;
                    CCTRLCHNL [ 1 ]  .UpdateValue ( Functions.Chr ( INCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 200;
                    break ; 
                    } 
                
                case 2 : 
                
                    {
                    __context__.SourceCodeLine = 204;
                    CCTRLCHNL [ 1 ]  .UpdateValue ( Functions.Chr ( 8 + (INCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 205;
                    break ; 
                    } 
                
                case 3 : 
                
                    {
                    __context__.SourceCodeLine = 209;
                    CCTRLCHNL [ 1 ]  .UpdateValue ( Functions.Chr ( 16 + (INCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 210;
                    break ; 
                    } 
                
                case 4 : 
                
                    {
                    __context__.SourceCodeLine = 214;
                    CCTRLCHNL [ 1 ]  .UpdateValue ( Functions.Chr ( 32 + (INCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 215;
                    break ; 
                    } 
                
                case 5 : 
                
                    {
                    __context__.SourceCodeLine = 219;
                    CCTRLCHNL [ 1 ]  .UpdateValue ( Functions.Chr ( 64 + (INCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 220;
                    break ; 
                    } 
                
                case 6 : 
                
                    {
                    __context__.SourceCodeLine = 224;
                    CCTRLCHNL [ 1 ]  .UpdateValue ( Functions.Chr ( 80 + (INCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 225;
                    break ; 
                    } 
                
                case 7 : 
                
                    {
                    __context__.SourceCodeLine = 229;
                    CCTRLCHNL [ 1 ]  .UpdateValue ( Functions.Chr ( 104 + (INCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 230;
                    break ; 
                    } 
                
                case 8 : 
                
                    {
                    __context__.SourceCodeLine = 234;
                    CCTRLCHNL [ 1 ]  .UpdateValue ( Functions.Chr ( 96 + (INCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 235;
                    break ; 
                    } 
                
                case 9 : 
                
                    {
                    __context__.SourceCodeLine = 239;
                    CCTRLCHNL [ 1 ]  .UpdateValue ( Functions.Chr ( 103 + (INCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 240;
                    break ; 
                    } 
                
                case 10 : 
                
                    {
                    __context__.SourceCodeLine = 244;
                    CCTRLCHNL [ 1 ]  .UpdateValue ( Functions.Chr ( 108 + (INCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 245;
                    break ; 
                    } 
                
                } 
                
            __context__.SourceCodeLine = 248;
            // Output types use bases 1→0, 2→8, 3→16, 4→12, plus the channel minus 1. For example,
            // type 2 with channel 1 gives Chr(8). Other values leave CCTRLCHNL[2] as constructed.
            switch ( OUTCONTROLTYPE  .Value ) 
            
                { 
                case 1 : 
                
                    {
                    __context__.SourceCodeLine = 252;
                    CCTRLCHNL [ 2 ]  .UpdateValue ( Functions.Chr ( OUTCONTROLCHNL  .Value - 1 )  ) ; 
                    __context__.SourceCodeLine = 253;
                    break ; 
                    } 
                
                case 2 : 
                
                    {
                    __context__.SourceCodeLine = 257;
                    CCTRLCHNL [ 2 ]  .UpdateValue ( Functions.Chr ( 8 + (OUTCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 258;
                    break ; 
                    } 
                
                case 3 : 
                
                    {
                    __context__.SourceCodeLine = 262;
                    CCTRLCHNL [ 2 ]  .UpdateValue ( Functions.Chr ( 16 + (OUTCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 263;
                    break ; 
                    } 
                
                case 4 : 
                
                    {
                    __context__.SourceCodeLine = 267;
                    CCTRLCHNL [ 2 ]  .UpdateValue ( Functions.Chr ( 12 + (OUTCONTROLCHNL  .Value - 1) )  ) ; 
                    __context__.SourceCodeLine = 268;
                    break ; 
                    } 
                
                } 
                
            __context__.SourceCodeLine = 272;
            // MIDI channel 1 gives Chr(176), and channel 16 gives Chr(191).
            CMIDI  .UpdateValue ( Functions.Chr ( 176 + (MIDICHNL  .Value - 1) )  ) ; 
            __context__.SourceCodeLine = 274;
            // The prefix is built in this order: CMIDI, 'c', input control character, CMIDI, 'b',
            // space, CMIDI, character 6. It must come after both switches and the CMIDI update
            // because it copies their current values.
            MakeString ( CCMDPRE , "{0}c{1}{2}b {3}\u0006", CMIDI , CCTRLCHNL [ 1 ] , CMIDI , CMIDI ) ; 
            __context__.SourceCodeLine = 276;
            // The suffix is CMIDI, '&' and the output control character; BUILDLVL places it after
            // the level character.
            MakeString ( CCMDPOST , "{0}&{1}", CMIDI , CCTRLCHNL [ 2 ] ) ; 
            __context__.SourceCodeLine = 278;
            // Only feedback is refreshed here, from the stored NLVL. Nothing is sent on TOMIXER
            // until SENDLVL changes.
            BUILDFB (  __context__  ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( ); }
        return __obj__;
        }
        
    public override void LogosSplusInitialize()
    {
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        // The NVRAM structure is created before the handler is attached, because both the handler
        // and FunctionMain read NLVL through it.
        _SplusNVRAM = new SplusNVRAM( this );
        
        // Each string is sized to its content: 1 byte for the status and channel strings, 8 bytes
        // for the prefix and 3 for the suffix, with spare room in each. Growing a format string past
        // 12 would truncate the command.
        CMIDI  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 2, this );
        CCMDPRE  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 12, this );
        CCMDPOST  = new CrestronString( CrestronStringEncoding.eEncodingASCII, 12, this );
        // Three elements are created so that indexes 1 and 2, the ones FunctionMain uses, are
        // valid.
        CCTRLCHNL = new CrestronString[ 3 ];
        for( uint i = 0; i < 3; i++ )
            CCTRLCHNL [i] = new CrestronString( CrestronStringEncoding.eEncodingASCII, 2, this );
        SENDLVL = new AnalogInput( SENDLVL__AnalogSerialInput__, this );
        m_AnalogInputList.Add( SENDLVL__AnalogSerialInput__, SENDLVL );
        
        SENDLVLFB = new AnalogOutput( SENDLVLFB__AnalogSerialOutput__, this );
        m_AnalogOutputList.Add( SENDLVLFB__AnalogSerialOutput__, SENDLVLFB );
        
        TOMIXER = new StringOutput( TOMIXER__AnalogSerialOutput__, this );
        m_StringOutputList.Add( TOMIXER__AnalogSerialOutput__, TOMIXER );
        
        INCONTROLTYPE = new UShortParameter( INCONTROLTYPE__Parameter__, this );
        m_ParameterList.Add( INCONTROLTYPE__Parameter__, INCONTROLTYPE );
        
        INCONTROLCHNL = new UShortParameter( INCONTROLCHNL__Parameter__, this );
        m_ParameterList.Add( INCONTROLCHNL__Parameter__, INCONTROLCHNL );
        
        OUTCONTROLTYPE = new UShortParameter( OUTCONTROLTYPE__Parameter__, this );
        m_ParameterList.Add( OUTCONTROLTYPE__Parameter__, OUTCONTROLTYPE );
        
        OUTCONTROLCHNL = new UShortParameter( OUTCONTROLCHNL__Parameter__, this );
        m_ParameterList.Add( OUTCONTROLCHNL__Parameter__, OUTCONTROLCHNL );
        
        MIDICHNL = new UShortParameter( MIDICHNL__Parameter__, this );
        m_ParameterList.Add( MIDICHNL__Parameter__, MIDICHNL );
        
        
        // SENDLVL_OnChange_0 runs on each analog change of SENDLVL.
        SENDLVL.OnAnalogChange.Add( new InputChangeHandlerWrapper( SENDLVL_OnChange_0, false ) );
        
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        // The structure is assigned to the base class's NVRAM member after its attribute list is
        // populated.
        NVRAM = _SplusNVRAM;
        
    }
    
    /// <summary>
    /// No SIMPL# initialization is done; all setup happens in LogosSplusInitialize and
    /// FunctionMain.
    /// </summary>
    public override void LogosSimplSharpInitialize()
    {
        
        
    }
    
    
    public UserModuleClass_FENVINOR ( string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType )
        : base( InstanceName, ReferenceID, nEncodingType ) { }
}
}

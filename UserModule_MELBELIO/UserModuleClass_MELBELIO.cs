/*
 * Turns three digital inputs into one of two prebuilt serial strings on TOMIXER, and reports the
 * resulting on/off state on two digital outputs. At startup FunctionMain waits for initialization,
 * converts the four numeric parameters into single characters, and assembles CONTX and COFFTX,
 * which differ only in their mute-group character. A push on ASSIGNON or ASSIGNOFF, or a release
 * of ASSIGNTOGGLE, sets or flips NSTATE in the shared _SplusNVRAM structure and then calls
 * BUILDASSIGN. BUILDASSIGN sends the string matching NSTATE and calls BUILDFB to refresh the
 * feedback outputs. LogosSplusInitialize must run first, because it creates the strings, signals
 * and handler wiring that everything else uses.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_MELBELIO
{
    public class UserModuleClass_MELBELIO : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        DigitalInput ASSIGNON;
        DigitalInput ASSIGNOFF;
        DigitalInput ASSIGNTOGGLE;
        DigitalOutput ASSIGNONFB;
        DigitalOutput ASSIGNOFFFB;
        StringOutput TOMIXER;
        UShortParameter CONTROLTYPE;
        UShortParameter CONTROLCHNL;
        UShortParameter MIDICHNL;
        UShortParameter MUTEGROUP;
        /// <summary>
        /// One-character holders: CMIDI gets the character derived from MIDICHNL, and CCTRLCHNL
        /// gets the character derived from control type and channel. Each is created with capacity
        /// 2 in LogosSplusInitialize.
        /// </summary>
        CrestronString CMIDI;
        CrestronString CCTRLCHNL;
        /// <summary>
        /// CONTX and COFFTX hold the complete strings that BUILDASSIGN sends for state 1 and state
        /// 0. They are built once in FunctionMain and reused on every press.
        /// </summary>
        CrestronString CONTX;
        CrestronString COFFTX;
        /// <summary>
        /// Only elements 1 and 2 are filled in FunctionMain: element 1 goes into COFFTX and element
        /// 2 into CONTX.
        /// </summary>
        CrestronString [] CMUTEGRP;
        
        /// <summary>
        /// Holds NSTATE, the one state shared by the three handlers, BUILDASSIGN and BUILDFB. It is
        /// created in LogosSplusInitialize and assigned to NVRAM there.
        /// </summary>
        private SplusNVRAM _SplusNVRAM;
        
        /// <summary>
        /// Drives the two feedback outputs as complements of NSTATE: NSTATE 1 sets ASSIGNONFB high
        /// and ASSIGNOFFFB low, and NSTATE 0 does the reverse.
        /// </summary>
        private void BUILDFB (  SplusExecutionContext __context__ ) 
            { 
            
            __context__.SourceCodeLine = 145;
            ASSIGNONFB  .Value = _SplusNVRAM.NSTATE ; 
            __context__.SourceCodeLine = 146;
            ASSIGNOFFFB  .Value = Functions.Not( _SplusNVRAM.NSTATE ) ; 
            
            }
            
        /// <summary>
        /// Sends COFFTX when NSTATE is 0 and CONTX when it is 1. Any other value sends nothing, but
        /// the feedback is still refreshed through BUILDFB.
        /// </summary>
        private void BUILDASSIGN (  SplusExecutionContext __context__ ) 
            { 
            
            __context__.SourceCodeLine = 151;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (_SplusNVRAM.NSTATE == 0))  ) ) 
                { 
                __context__.SourceCodeLine = 152;
                MakeString ( TOMIXER , "{0}", COFFTX ) ; 
                } 
            
            else 
                {
                __context__.SourceCodeLine = 153;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (_SplusNVRAM.NSTATE == 1))  ) ) 
                    { 
                    __context__.SourceCodeLine = 154;
                    MakeString ( TOMIXER , "{0}", CONTX ) ; 
                    } 
                
                }
            
            __context__.SourceCodeLine = 155;
            BUILDFB (  __context__  ) ; 
            
            }
            
        /// <summary>
        /// Sets the state to on before calling BUILDASSIGN, so the string and feedback chosen there
        /// reflect this press. A repeated push resends CONTX.
        /// </summary>
        object ASSIGNON_OnPush_0 ( Object __EventInfo__ )
        
            { 
            Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 163;
                _SplusNVRAM.NSTATE = 1 ; 
                __context__.SourceCodeLine = 164;
                BUILDASSIGN (  __context__  ) ; 
                
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __SignalEventArg__ ); }
            return this;
            
        }
        
    /// <summary>
    /// Mirror of the on handler: the state becomes 0, so BUILDASSIGN sends COFFTX and the feedback
    /// shows off.
    /// </summary>
    object ASSIGNOFF_OnPush_1 ( Object __EventInfo__ )
    
        { 
        Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            
            __context__.SourceCodeLine = 168;
            _SplusNVRAM.NSTATE = 0 ; 
            __context__.SourceCodeLine = 169;
            BUILDASSIGN (  __context__  ) ; 
            
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( __SignalEventArg__ ); }
        return this;
        
    }
    
/// <summary>
/// Runs on release rather than on push. Functions.Not turns 0 into 1 and 1 into 0, so successive
/// releases alternate between sending CONTX and COFFTX.
/// </summary>
object ASSIGNTOGGLE_OnRelease_2 ( Object __EventInfo__ )

    { 
    Crestron.Logos.SplusObjects.SignalEventArgs __SignalEventArg__ = (Crestron.Logos.SplusObjects.SignalEventArgs)__EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
        
        __context__.SourceCodeLine = 173;
        _SplusNVRAM.NSTATE = (ushort) ( Functions.Not( _SplusNVRAM.NSTATE ) ) ; 
        __context__.SourceCodeLine = 174;
        BUILDASSIGN (  __context__  ) ; 
        
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler( __SignalEventArg__ ); }
    return this;
    
}

public override object FunctionMain (  object __obj__ ) 
    { 
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        
        __context__.SourceCodeLine = 180;
        // The parameters are read only after this returns, so the strings below are built from the
        // configured values.
        WaitForInitializationComplete ( ) ; 
        __context__.SourceCodeLine = 182;
        // Each control type adds a fixed offset to the 1-based CONTROLCHNL, and the sum becomes
        // one character code; for example, type 2 with channel 3 gives 8 + 3 - 1 = 10. A type
        // outside 1 to 10 matches no case, so CCTRLCHNL is not updated.
        switch ( CONTROLTYPE  .Value)
        
            { 
            case 1 : 
            
                {
                __context__.SourceCodeLine = 186;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( CONTROLCHNL.Value - 1 )  ) ; 
                __context__.SourceCodeLine = 187;
                break ; 
                }
            
            case 2 : 
            
                {
                __context__.SourceCodeLine = 191;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 8 + CONTROLCHNL.Value - 1 )  ) ; 
                __context__.SourceCodeLine = 192;
                break ; 
                }
            
            case 3 : 
            
                {
                __context__.SourceCodeLine = 196;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 16 + CONTROLCHNL.Value - 1 )  ) ; 
                __context__.SourceCodeLine = 197;
                break ; 
                }
            
            case 4 : 
            
                {
                __context__.SourceCodeLine = 202;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 32 + CONTROLCHNL.Value - 1 )  ) ; 
                __context__.SourceCodeLine = 203;
                break ; 
                }
            
            case 5 : 
            
                {
                __context__.SourceCodeLine = 207;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 64 + CONTROLCHNL.Value - 1 )  ) ; 
                __context__.SourceCodeLine = 208;
                break ; 
                }
            
            case 6 : 
            
                {
                __context__.SourceCodeLine = 212;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 80 + CONTROLCHNL.Value - 1 )  ) ; 
                __context__.SourceCodeLine = 213;
                break ; 
                }
            
            case 7 : 
            
                {
                __context__.SourceCodeLine = 217;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 104 + CONTROLCHNL.Value - 1 )  ) ; 
                __context__.SourceCodeLine = 218;
                break ; 
                }
            
            case 8 : 
            
                {
                __context__.SourceCodeLine = 222;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 96 + CONTROLCHNL.Value - 1 )  ) ; 
                __context__.SourceCodeLine = 223;
                break ; 
                }
            
            case 9 : 
            
                {
                __context__.SourceCodeLine = 227;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 103 + CONTROLCHNL.Value - 1 )  ) ; 
                __context__.SourceCodeLine = 228;
                break ; 
                }
            
            case 10 : 
            
                {
                __context__.SourceCodeLine = 232;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 108 + CONTROLCHNL.Value - 1 )  ) ; 
                __context__.SourceCodeLine = 233;
                break ; 
                }
            
            } 
        
        __context__.SourceCodeLine = 236;
        // MIDICHNL is also 1-based: channel 1 gives character code 176, and channel 4 gives 179.
        CMIDI  .UpdateValue ( Functions.Chr ( 176 + MIDICHNL.Value - 1 )  ) ; 
        __context__.SourceCodeLine = 237;
        // Both mute-group characters come from the same parameter: MUTEGROUP 3 gives code 2 in
        // element 1 and code 66 in element 2.
        CMUTEGRP [ 1]  .UpdateValue ( Functions.Chr ( MUTEGROUP.Value - 1 )  ) ; 
        __context__.SourceCodeLine = 238;
        CMUTEGRP [ 2]  .UpdateValue ( Functions.Chr ( 64 + MUTEGROUP.Value - 1 )  ) ; 
        __context__.SourceCodeLine = 240;
        // The template yields exactly 12 characters, six arguments plus six literal characters,
        // which matches the capacity of CONTX and COFFTX. CMIDI is inserted four times, and only
        // the fifth argument differs between the two strings.
        MakeString ( CONTX , "{0}c{1}{2}b\\{3}\u0006{4}{5}&\u0007", CMIDI , CCTRLCHNL , CMIDI , CMIDI , CMUTEGRP [ 2] , CMIDI ) ; 
        __context__.SourceCodeLine = 242;
        MakeString ( COFFTX , "{0}c{1}{2}b\\{3}\u0006{4}{5}&\u0007", CMIDI , CCTRLCHNL , CMIDI , CMIDI , CMUTEGRP [ 1] , CMIDI ) ; 
        __context__.SourceCodeLine = 244;
        // Sets the feedback outputs from the NSTATE already held, without sending anything to
        // TOMIXER.
        BUILDFB (  __context__  ) ; 
        
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler();}
    return __obj__;
    }
    
/// <summary>
/// Returns 1 for null and 0 otherwise, giving an integer rather than a bool result.
/// </summary>
public int IsNull( object obj ) 
    {
        if(obj == null) 
            return 1;
        return 0;
    }
    
/// <summary>
/// Creates every string, signal and parameter and wires the handlers. FunctionMain and the event
/// handlers depend on all of these existing.
/// </summary>
public override void LogosSplusInitialize()
    {
        SocketInfo __socketinfo__ = new SocketInfo( 1, this );
        InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
        _SplusNVRAM = new SplusNVRAM( this );
        
        // Signal indexes are counted per kind, so digital inputs, digital outputs and the string
        // output each start at 0, while the parameters use 10 to 13.
        const uint ASSIGNON__DigitalInput__ = 0;
        const uint ASSIGNOFF__DigitalInput__ = 1;
        const uint ASSIGNTOGGLE__DigitalInput__ = 2;
        const uint ASSIGNONFB__DigitalOutput__ = 0;
        const uint ASSIGNOFFFB__DigitalOutput__ = 1;
        const uint TOMIXER__AnalogSerialOutput__ = 0;
        const uint CONTROLTYPE__Parameter__ = 10;
        const uint CONTROLCHNL__Parameter__ = 11;
        const uint MIDICHNL__Parameter__ = 12;
        const uint MUTEGROUP__Parameter__ = 13;
        
        
        // Capacity 2 covers the one-character values, and capacity 12 covers the full strings
        // built in FunctionMain.
        CMIDI  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 2, this );
        CCTRLCHNL  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 2, this );
        CONTX  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 12, this );
        COFFTX  = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 12, this );
        CMUTEGRP  = new CrestronString[ 3 ];
        for( uint i = 0; i < 3; i++ )
            CMUTEGRP [i] = new CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 2, this );
            
            
            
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
        
        MUTEGROUP = new UShortParameter( MUTEGROUP__Parameter__, this );
        m_ParameterList.Add( MUTEGROUP__Parameter__, MUTEGROUP );
        
        
        // ASSIGNON and ASSIGNOFF act on push, while ASSIGNTOGGLE acts on release. The false
        // argument is passed to each wrapper unchanged.
        ASSIGNON.OnDigitalPush.Add( new InputChangeHandlerWrapper( ASSIGNON_OnPush_0, false ) );
        ASSIGNOFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( ASSIGNOFF_OnPush_1, false ) );
        ASSIGNTOGGLE.OnDigitalRelease.Add( new InputChangeHandlerWrapper( ASSIGNTOGGLE_OnRelease_2, false ) );
        
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
        
    }
        
    public override void LogosSimplSharpInitialize()
        {
        }
        
    /// <summary>
    /// Only forwards the instance name, reference ID and encoding to SplusObject; all setup happens
    /// in LogosSplusInitialize.
    /// </summary>
    public UserModuleClass_MELBELIO ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) 
        {
        }
        
        
        /// <summary>
        /// NSTATE is the only field. Values 0 and 1 are the states that BUILDASSIGN acts on.
        /// </summary>
        [Crestron.Logos.SplusObjects.SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
        
            [Crestron.Logos.SplusObjects.SplusStructAttribute(0, false, true)]
            public ushort NSTATE;
            
            
            public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            
        }
        
        /// <summary>
        /// Wraps CEvent so that Reset, Set and Wait return 1 or 0 instead of a bool.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() : base() {}
            public new void Close() { base.Close(); }
            public new int Reset() { return base.Reset() ? 1 : 0; }
            public new int Set() { return base.Set() ? 1 : 0; }
            public new int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
        }
        /// <summary>
        /// Wraps CMutex so that WaitForMutex returns 1 or 0 instead of a bool.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() : base() {}
            public new void Close() { base.Close(); }
            public new void ReleaseMutex() { base.ReleaseMutex(); }
            public new int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
    }
}

/*
 * Drives one mute on a mixer through a serial output. Three digital inputs set, clear or flip a
 * mute state kept in nonvolatile memory, and each change sends a prebuilt byte string to TOMIXER
 * and refreshes two complementary digital outputs. FunctionMain runs once at start, waits for
 * initialization, and turns the three numeric parameters into a channel byte and two leading
 * bytes. From these it assembles the two six-character strings CONTX and COFFTX that BUILDMUTE
 * later picks between. The state NSTATE is shared by every handler and by BUILDFB; at start only
 * the outputs are restored from it and nothing is sent to TOMIXER.
 */
namespace UserModule_WELRAFEN_MUTE_CONTROL_QU_R0_0
{
    using System;
    using Crestron.Logos.SplusLibrary;
    using Crestron.Logos.SplusObjects;
    using Crestron.SimplSharp;

        public class UserModuleClass_WELRAFEN_MUTE_CONTROL_QU_R0_0 : SplusObject
        {
            /// <summary>
            /// Holds the values the framework keeps across restarts; it becomes the module's NVRAM
            /// at the end of LogosSplusInitialize.
            /// </summary>
            [SplusStruct(-1, true, false)]
            public class SplusNVRAM : SplusStructureBase
            {
        
                [SplusStruct(0, false, true)]
                public ushort NSTATE;
                
                
                public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
            }
            
            static CCriticalSection g_criticalSection = new CCriticalSection();
            /// <summary>
            /// Input and output indices; LogosSplusInitialize registers each signal under these
            /// numbers.
            /// </summary>
            const uint MUTEON__DigitalInput__ = 0;
            const uint MUTEOFF__DigitalInput__ = 1;
            const uint MUTETOGGLE__DigitalInput__ = 2;
            const uint MUTEONFB__DigitalOutput__ = 0;
            const uint MUTEOFFFB__DigitalOutput__ = 1;
            const uint TOMIXER__AnalogSerialOutput__ = 0;
            /// <summary>
            /// Parameter indices start at 10, so they stay separate from the signal indices in
            /// m_ParameterList.
            /// </summary>
            const uint CONTROLTYPE__Parameter__ = 10;
            const uint CONTROLCHNL__Parameter__ = 11;
            const uint MIDICHNL__Parameter__ = 12;
            Crestron.Logos.SplusObjects.DigitalInput MUTEON;
            Crestron.Logos.SplusObjects.DigitalInput MUTEOFF;
            Crestron.Logos.SplusObjects.DigitalInput MUTETOGGLE;
            Crestron.Logos.SplusObjects.DigitalOutput MUTEONFB;
            Crestron.Logos.SplusObjects.DigitalOutput MUTEOFFFB;
            Crestron.Logos.SplusObjects.StringOutput TOMIXER;
            Crestron.Logos.SplusObjects.UShortParameter CONTROLTYPE;
            Crestron.Logos.SplusObjects.UShortParameter CONTROLCHNL;
            Crestron.Logos.SplusObjects.UShortParameter MIDICHNL;
            /// <summary>
            /// Three slots are allocated in LogosSplusInitialize, and FunctionMain fills slots 1
            /// and 2 with the first byte of each half of the command strings.
            /// </summary>
            Crestron.Logos.SplusObjects.CrestronString [] CMIDI;
            /// <summary>
            /// One character derived from CONTROLTYPE and CONTROLCHNL in FunctionMain; it appears
            /// twice in each command string.
            /// </summary>
            Crestron.Logos.SplusObjects.CrestronString CCTRLCHNL;
            Crestron.Logos.SplusObjects.CrestronString CONTX;
            Crestron.Logos.SplusObjects.CrestronString COFFTX;
            SplusNVRAM _SplusNVRAM;
            /// <summary>
            /// The two outputs are always opposite: NSTATE 1 drives MUTEONFB high and MUTEOFFFB
            /// low, and NSTATE 0 does the reverse.
            /// </summary>
            private void BUILDFB (  SplusExecutionContext __context__ ) 
                { 
                __context__.SourceCodeLine = 134;
                MUTEONFB  .Value = _SplusNVRAM.NSTATE ; 
                __context__.SourceCodeLine = 135;
                MUTEOFFFB  .Value = Functions.Not( _SplusNVRAM.NSTATE ) ; 
                }
            
            /// <summary>
            /// Sends the string matching NSTATE and then refreshes the outputs. If NSTATE held a
            /// value other than 0 or 1, nothing would be sent, but BUILDFB would still run.
            /// </summary>
            private void BUILDMUTE (  SplusExecutionContext __context__ ) 
                { 
                __context__.SourceCodeLine = 140;
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( _SplusNVRAM.NSTATE == 0 ))  ) ) 
                    { 
                    __context__.SourceCodeLine = 141;
                    MakeString ( TOMIXER , "{0}", COFFTX ) ; 
                    } 
                
                else 
                    { 
                    __context__.SourceCodeLine = 142;
                    if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( _SplusNVRAM.NSTATE == 1 ))  ) ) 
                        { 
                        __context__.SourceCodeLine = 143;
                        MakeString ( TOMIXER , "{0}", CONTX ) ; 
                        } 
                    
                    } 
                
                // Runs after the send on both branches, so the outputs follow the stored state
                // even when no string was sent.
                __context__.SourceCodeLine = 144;
                BUILDFB ( __context__ ) ;
                
                }
            
            /// <summary>
            /// MUTEON and MUTEOFF act on push, while MUTETOGGLE acts on release. A held toggle
            /// button therefore flips the state only once, when it is let go.
            /// </summary>
            object MUTEON_OnPush_0 ( Object __EventInfo__ )
            
                { 
                SignalEventArgs __SignalEventArg__ = (SignalEventArgs) __EventInfo__;
                try
                {
                    // Each handler stores the new state before calling BUILDMUTE, because
                    // BUILDMUTE reads NSTATE to choose the string.
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 152;
                    _SplusNVRAM.NSTATE = 1 ; 
                    __context__.SourceCodeLine = 153;
                    BUILDMUTE ( __context__ ) ;
                }
                catch(Exception e) { ObjectCatchHandler(e); }
                finally
                {
                    ObjectFinallyHandler( __SignalEventArg__ );
                }
            return this;
            
            }
            
        object MUTEOFF_OnPush_1 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs) __EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                __context__.SourceCodeLine = 157;
                _SplusNVRAM.NSTATE = 0 ; 
                __context__.SourceCodeLine = 158;
                BUILDMUTE ( __context__ ) ;
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally
            {
                ObjectFinallyHandler( __SignalEventArg__ );
            }
        return this;
        
        }
        
    object MUTETOGGLE_OnRelease_2 ( Object __EventInfo__ )
    
        { 
        SignalEventArgs __SignalEventArg__ = (SignalEventArgs) __EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
            __context__.SourceCodeLine = 162;
            // Not maps 0 to 1 and any nonzero value to 0, so after a toggle the state is always 0
            // or 1.
            _SplusNVRAM.NSTATE = (ushort) ( Functions.Not( _SplusNVRAM.NSTATE ) ) ; 
            __context__.SourceCodeLine = 163;
            BUILDMUTE ( __context__ ) ;
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally
        {
            ObjectFinallyHandler( __SignalEventArg__ );
        }
    return this;
    
    }
    
public override object FunctionMain (  object __obj__ ) 
    { 
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        __context__.SourceCodeLine = 170;
        // The parameters are read only after this wait, because their values are not yet in place
        // until initialization completes.
        WaitForInitializationComplete ( ) ; 
        __context__.SourceCodeLine = 171;
        // Each case adds a fixed base to the one-based channel. For example, type 2 with channel 3
        // gives Chr(8 + 2) = Chr(10). A type outside 1 to 10 matches no case, so the switch leaves
        // CCTRLCHNL as it was created.
        switch (CONTROLTYPE  .Value)
        
            { 
            case 1 : 
            
                { 
                __context__.SourceCodeLine = 175;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( CONTROLCHNL  .Value - 1 )  ) ; 
                __context__.SourceCodeLine = 176;
                break ; 
                } 
            
            case 2 : 
            
                { 
                __context__.SourceCodeLine = 180;
                // Type 1 covers bases 0 upward, and this case starts at 8. Channel 1 here gives
                // Chr(8), the same byte as type 1 with channel 9.
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 8 + (CONTROLCHNL  .Value - 1) )  ) ; 
                __context__.SourceCodeLine = 181;
                break ; 
                } 
            
            case 3 : 
            
                { 
                __context__.SourceCodeLine = 185;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 16 + (CONTROLCHNL  .Value - 1) )  ) ; 
                __context__.SourceCodeLine = 186;
                break ; 
                } 
            
            case 4 : 
            
                { 
                __context__.SourceCodeLine = 191;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 32 + (CONTROLCHNL  .Value - 1) )  ) ; 
                __context__.SourceCodeLine = 192;
                break ; 
                } 
            
            case 5 : 
            
                { 
                __context__.SourceCodeLine = 196;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 64 + (CONTROLCHNL  .Value - 1) )  ) ; 
                __context__.SourceCodeLine = 197;
                break ; 
                } 
            
            case 6 : 
            
                { 
                __context__.SourceCodeLine = 201;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 80 + (CONTROLCHNL  .Value - 1) )  ) ; 
                __context__.SourceCodeLine = 202;
                break ; 
                } 
            
            case 7 : 
            
                { 
                __context__.SourceCodeLine = 206;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 104 + (CONTROLCHNL  .Value - 1) )  ) ; 
                __context__.SourceCodeLine = 207;
                break ; 
                } 
            
            case 8 : 
            
                { 
                __context__.SourceCodeLine = 211;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 96 + (CONTROLCHNL  .Value - 1) )  ) ; 
                __context__.SourceCodeLine = 212;
                break ; 
                } 
            
            case 9 : 
            
                { 
                __context__.SourceCodeLine = 216;
                // Base 103 is one below case 7's base of 104. Type 9 channel 2 gives Chr(104),
                // which is also what type 7 channel 1 gives.
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 103 + (CONTROLCHNL  .Value - 1) )  ) ; 
                __context__.SourceCodeLine = 217;
                break ; 
                } 
            
            case 10 : 
            
                { 
                __context__.SourceCodeLine = 221;
                CCTRLCHNL  .UpdateValue ( Functions.Chr ( 108 + (CONTROLCHNL  .Value - 1) )  ) ; 
                __context__.SourceCodeLine = 222;
                break ; 
                } 
            
            } 
        
        __context__.SourceCodeLine = 225;
        // Both bytes offset the one-based MIDI channel. For example, MIDICHNL 1 gives Chr(144) and
        // Chr(128), and MIDICHNL 3 gives Chr(146) and Chr(130).
        CMIDI [ 1] . UpdateValue ( Functions.Chr ( 144 + (MIDICHNL  .Value - 1) )  ) ; 
        __context__.SourceCodeLine = 226;
        CMIDI [ 2] . UpdateValue ( Functions.Chr ( 128 + (MIDICHNL  .Value - 1) )  ) ; 
        __context__.SourceCodeLine = 227;
        MakeString ( CONTX , "{0}{1}\u007F{2}{3}\u0000", CMIDI[ 1 ], CCTRLCHNL, CMIDI[ 2 ], CCTRLCHNL ) ; 
        __context__.SourceCodeLine = 228;
        MakeString ( COFFTX , "{0}{1}?{2}{3}\u0000", CMIDI[ 1 ], CCTRLCHNL, CMIDI[ 2 ], CCTRLCHNL ) ; 
        __context__.SourceCodeLine = 229;
        // Restores the outputs from the persisted state; the mixer gets no string until an input
        // event fires.
        BUILDFB ( __context__ ) ;
        
    }
    catch(Exception e) { ObjectCatchHandler(e); }
    finally { ObjectFinallyHandler(); }
    return __obj__;
    
    }
    
/// <summary>
/// Sets up storage, signals, parameters and handlers for the framework; FunctionMain depends on
/// everything created here.
/// </summary>
public override void LogosSplusInitialize()
{
    SocketInfo __socketinfo__ = new SocketInfo( 1, this );
    InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
    // Created before the strings and signals so it can be handed to NVRAM at the end of this
    // method.
    _SplusNVRAM = new SplusNVRAM( this );
    
    // Capacity 2 is enough for the single channel character, and 12 leaves room for the
    // six-character command strings.
    CCTRLCHNL  = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 2, this );
    CONTX  = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 12, this );
    COFFTX  = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 12, this );
    // Each slot gets its own two-character ASCII string, so indices 1 and 2 are ready before
    // FunctionMain writes them.
    CMIDI  = new Crestron.Logos.SplusObjects.CrestronString[ 3 ];
    for( uint i = 0; i < 3; i++ )
        CMIDI [ i] = new Crestron.Logos.SplusObjects.CrestronString( Crestron.Logos.SplusObjects.CrestronStringEncoding.eEncodingASCII, 2, this );
    
    
    MUTEON = new Crestron.Logos.SplusObjects.DigitalInput( MUTEON__DigitalInput__, this );
    m_DigitalInputList.Add( MUTEON__DigitalInput__, MUTEON );
    
    MUTEOFF = new Crestron.Logos.SplusObjects.DigitalInput( MUTEOFF__DigitalInput__, this );
    m_DigitalInputList.Add( MUTEOFF__DigitalInput__, MUTEOFF );
    
    MUTETOGGLE = new Crestron.Logos.SplusObjects.DigitalInput( MUTETOGGLE__DigitalInput__, this );
    m_DigitalInputList.Add( MUTETOGGLE__DigitalInput__, MUTETOGGLE );
    
    MUTEONFB = new Crestron.Logos.SplusObjects.DigitalOutput( MUTEONFB__DigitalOutput__, this );
    m_DigitalOutputList.Add( MUTEONFB__DigitalOutput__, MUTEONFB );
    
    MUTEOFFFB = new Crestron.Logos.SplusObjects.DigitalOutput( MUTEOFFFB__DigitalOutput__, this );
    m_DigitalOutputList.Add( MUTEOFFFB__DigitalOutput__, MUTEOFFFB );
    
    TOMIXER = new Crestron.Logos.SplusObjects.StringOutput( TOMIXER__AnalogSerialOutput__, this );
    m_StringOutputList.Add( TOMIXER__AnalogSerialOutput__, TOMIXER );
    
    CONTROLTYPE = new Crestron.Logos.SplusObjects.UShortParameter( CONTROLTYPE__Parameter__, this );
    m_ParameterList.Add( CONTROLTYPE__Parameter__, CONTROLTYPE );
    
    CONTROLCHNL = new Crestron.Logos.SplusObjects.UShortParameter( CONTROLCHNL__Parameter__, this );
    m_ParameterList.Add( CONTROLCHNL__Parameter__, CONTROLCHNL );
    
    MIDICHNL = new Crestron.Logos.SplusObjects.UShortParameter( MIDICHNL__Parameter__, this );
    m_ParameterList.Add( MIDICHNL__Parameter__, MIDICHNL );
    
    
    // The false argument is passed to each wrapper alike, and each input gets exactly one handler.
    MUTEON.OnDigitalPush.Add( new InputChangeHandlerWrapper( MUTEON_OnPush_0, false ) );
    MUTEOFF.OnDigitalPush.Add( new InputChangeHandlerWrapper( MUTEOFF_OnPush_1, false ) );
    MUTETOGGLE.OnDigitalRelease.Add( new InputChangeHandlerWrapper( MUTETOGGLE_OnRelease_2, false ) );
    
    // Collects the field attributes of the NVRAM class before it is handed to the framework.
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    // From here the framework owns persistence of NSTATE.
    NVRAM = _SplusNVRAM;
    
}

public override void LogosSimplSharpInitialize()
{
    
    
}

public UserModuleClass_WELRAFEN_MUTE_CONTROL_QU_R0_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}




/// <summary>
/// Returns 1 for null and 0 otherwise, in the integer form used in place of booleans here.
/// </summary>
public int IsNull ( object obj )
    {
    return (obj == null) ? 1 : 0;
    }

/// <summary>
/// Hides the base members with versions that return 1 or 0 instead of true or false; Close is
/// passed straight through.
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
    /// Same pattern as __CEvent__: WaitForMutex returns 1 when the base call succeeds and 0
    /// otherwise.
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

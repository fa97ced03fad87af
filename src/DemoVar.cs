using UnityEngine;

/// <summary>
/// Shared settings kept in static fields, so values survive scene loads and every script reads the
/// same copy.
/// </summary>
public class DemoVar {

public static bool MainmenuAlreadyInit = false;
public static int ScreenStatus=2;
public static int CommandType=1;
public static int RecordMainmenuLastStatus=-1; //沒有記錄
public static string RecordFileName=string.Empty;
public static string RecordPath=string.Empty;
public static float OrthographicSize=384f; 
public static float ForwardBackwardDelayTime=0.5f;
public static int SleepStatus=0; //0:awake;1:sleeping
//for speed limit
public static bool FirstIntoMainmenu=true;
public static int DirectionSpeedLimit=5;
//for DEBUG mode
public static bool DEBUG_MODE = false;
//keep send command
public static float KeepSendCommandTime=0;

//for APP TYPE
public static int APP_Type = 0;

//for APP bad version
public static int APP_BAD_VERSION = 0;
//auto run
public static int AutoRunStatus = 0;


}

/*
 * Wraps the native Docking plugin behind static methods. Initialize creates one native context
 * with OnResponse as its callback. Responses are copied into CMessage objects and queued, and
 * Update drains the queue through MessageQueue, which calls ExecuteMessage and OnMessage on the
 * thread that calls Update. A response with ID 0 sets isReady, and no log is sent before that. The
 * Send and share methods fill the shared m_jsonValue object and pass it as JSON to Request, with
 * request ID 4 for event logs and 1, 5 or 6 for sharing and pictures.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;
using System.Runtime.InteropServices;
using LitJson;

namespace DockingModule
{
	public class DockingService
	{
		/// <summary>
		/// Set only by a response with ID 0; every SendLog call is dropped until then.
		/// </summary>
		public static bool isReady = false;
		/// <summary>
		/// Zero means there is no native context; Initialize, Destroy and Request all test for it.
		/// </summary>
		protected static IntPtr m_pContext = IntPtr.Zero;

		static MessageQueue sMessageQueue = new MessageQueue();
		/// <summary>
		/// One payload object is shared by every send: each method overwrites some keys and
		/// serializes the whole object, so keys from earlier calls stay unless ClearJson runs; e.g.
		/// after SendSelectServerLog("s1"), a later SendOpenGameLog still carries server "s1".
		/// </summary>
		static JsonData m_jsonValue = new JsonData ();
		// Held for as long as the native side may call back, so the collector never frees it.
		static DockingPlugin.ResponseFunc sResponseFunc = OnResponse;
		
		public static bool Initialize()
		{
			// A repeat call returns true without creating a second native context.
			if (IntPtr.Zero != m_pContext) {
				return true;
			}

			InitJsonValue ();

			m_pContext = DockingPlugin.CreateDocking (sResponseFunc, "D:\\GameStudio\\game");
			GLogger.Info("Intialize success!!!");

			return true;
		}
		
		/// <summary>
		/// Resetting to zero makes later Request calls return false and lets Initialize create a
		/// new context.
		/// </summary>
		public static void Destroy()
		{
			if (IntPtr.Zero != m_pContext) {
				DockingPlugin.DestroyDocking (m_pContext);
				m_pContext = IntPtr.Zero;
			}
		}
		
		public static bool Request(Int32 nReqID, string szInfo1, string szInfo2, string szInfo3)
		{
			GLogger.Info ("+++++++++++++++" + szInfo1 + "," + szInfo2);

			if (IntPtr.Zero == m_pContext) {
				GLogger.Info ("not init");
				return false;
			}

			return DockingPlugin.Request (m_pContext, nReqID, szInfo1, szInfo2, szInfo3);
		}
		
		/// <summary>
		/// Copies the native bytes into a managed array and only queues the message; handling waits
		/// for Update. A zero length yields a one-byte array, so strInfo is never null while
		/// nLength stays 0.
		/// </summary>
		public static void OnResponse( Int32 nRespID, Int32 nRetCode, Int32 nReqID, Int32 nResponseType, IntPtr szInfo, UInt32 len, string szInfo2)
		{
			CMessage msg = new CMessage();
			msg.nResponseID = nRespID;
			msg.nRequestID = nReqID;
			msg.nRetCode = nRetCode;
			msg.nResponseType = nResponseType;

			byte[] bytes;
			if( len > 0){
				bytes = new byte[(int)len];
				Marshal.Copy( szInfo, bytes, 0, (int)len );
			}else{
				bytes = new byte[1];
			}
			msg.strInfo = bytes;
			msg.nLength = len;
			msg.strInfo2 = szInfo2;
			sMessageQueue.AppendMessage( msg );
		}
		
		public static void Update()
		{
			// Each RunMessages call handles up to 1000 queued messages.
			if (sMessageQueue.m_dqMessageQueue.Count > 0) {
				sMessageQueue.RunMessages();
			}
		}
		
		public static void ExecuteMessage(CMessage pMsg)
		{
			OnMessage(pMsg);
		}
		
		public static void OnMessage(CMessage pMsg){
			
			// ID 0 marks the plugin ready. ID 1 carries a request's result: a nonzero code is
			// logged, a GetCaptcha reply of type 1 is written to a file as raw bytes, and any
			// other reply is decoded with Encoding.Default and logged. Other IDs are ignored.
			if (pMsg.nResponseID == 0) {
				isReady = true;
			} else if (pMsg.nResponseID == 1) {
				if(pMsg.nRetCode != 0) GLogger.Info("返回信息有误，错误码为：" + pMsg.nRetCode);

				if(pMsg.strInfo2 == "GetCaptcha" && pMsg.nResponseType == 1){ 
					FileStream fs = new FileStream ("D://test.png", FileMode.Create);
					fs.Write(pMsg.strInfo, 0, pMsg.strInfo.Length);
					fs.Close();
					GLogger.Info("Write picture"); 
					return;
				} 

				var str2 = System.Text.Encoding.Default.GetString(pMsg.strInfo); 
				GLogger.Info("ResponseID_Request callback:, id = " + pMsg.nRequestID + ", strInfo = " + str2);
			}
		}

		/// <summary>
		/// Seeds the six event keys with empty strings before the first event is sent.
		/// </summary>
		public static void InitJsonValue(){
			m_jsonValue ["eventname"] = "";
			m_jsonValue ["eventkey"] = "";
			m_jsonValue ["eventval"] = "";
			m_jsonValue ["uid"] = "";
			m_jsonValue ["server"] = "";
			m_jsonValue ["screen"] = "";
		}

		/// <summary>
		/// Removes every key; the share and picture methods clear first so the payload holds only
		/// their own keys, and the six default keys do not return unless set again.
		/// </summary>
		public static void ClearJson()
		{
			m_jsonValue.Clear ();
		}

		static void SetJsonValue(string key,string value){
			m_jsonValue [key] = value;
		}
		
		//使用方法...
		public static void SendOpenGameLog(){	

			SetJsonValue ("eventname", "open_game");
			SendLog ();
		}

		const string LogOpenGame = "OpenGame";

		public static void SendOpenLoginViewLog(){
			
			SetJsonValue ("eventname", "open_login");
			SendLog ();
		}

		const string LogOpenLoginView = "OpenLoginView";

		public static void SendLoginedLog(){
			
			SetJsonValue ("eventname", "logined");
			SendLog ();
		}

		const string LogLogin = "Login";

		public static void SendSelectServerLog(string server){
			
			SetJsonValue ("eventname", "select_server");
			SetJsonValue ("server", server);
			SendLog ();
		}

		const string LogSelectServer = "SelectServer";

		public static void SendCreateRoleLog(string eventVal){
			
			SetJsonValue ("eventname", "create_role");
			SetJsonValue ("eventkey", "role");
			SetJsonValue ("eventval", eventVal);
			SendLog ();
		}

		const string LogCreateRole = "CreateRole";

		public static void SendRoleLevelChangeLog(string eventVal){
			
			SetJsonValue ("eventname", "role_level_change");
			SetJsonValue ("eventkey", "level");
			SetJsonValue ("eventval", eventVal);
			SendLog ();
		}

		const string LogLevelUp = "LevelUp";

		public static void SendOnlineLog(string eventVal){
			
			SetJsonValue ("eventname", "send_online");
			SetJsonValue ("eventkey", "onlne_status");
			SetJsonValue ("eventval", eventVal);
			SendLog ();
		}

		const string LogOnline = "Online";

		//分享
		public static void GetShareData(){
			ClearJson();
			SetJsonValue("roleId","100000001");
			SetJsonValue("roleName","TestRole");
			SetJsonValue("uid","100000002");
			SetJsonValue("serverName","新999服");
			SetJsonValue("callback_info","");
			SetJsonValue("serverId","999");
			SetJsonValue("device_id","YOUR_DEVICE_ID");
			SetJsonValue("appVersion","");
			SetJsonValue("sdkVersion","");
			SetJsonValue("device","");
			SetJsonValue("osVersion","");
			SetJsonValue("nm","");
			SetJsonValue("mno","");
			SetJsonValue("areaId","");
			SetJsonValue("screen","");
			SetJsonValue("client_id","YOUR_APP_ID");
			SetJsonValue("deviceType","");

			SendLog(1,"Share", "");
		}
		//分享进入游戏
		public static void SendShareEnterLog(string roleId, string roleName, string uid, string serverId,string roleLevel){
			ClearJson();
			SetJsonValue("roleId", roleId);
			SetJsonValue("roleName", roleName);
			SetJsonValue("uid", uid);
			SetJsonValue("serverName", serverId);
			SetJsonValue("serverId", serverId);

			SetJsonValue("roleLevel", roleLevel);
			SetJsonValue("gameId", "YOUR_APP_ID");
			SetJsonValue("did", "1");
			SetJsonValue("appVersion", "");
			SetJsonValue("sdkVersion", "");
			SetJsonValue("device", UnityEngine.SystemInfo.deviceName);
			SetJsonValue("osVersion", UnityEngine.SystemInfo.operatingSystem.ToString());
			SetJsonValue("nm", "");
			SetJsonValue("mno", "");
			SetJsonValue("areaId", "");
			SetJsonValue("screen", UnityEngine.Screen.width + "x" + UnityEngine.Screen.height);
			SetJsonValue("deviceType", UnityEngine.SystemInfo.deviceType.ToString());
			SetJsonValue("device_id", UnityEngine.SystemInfo.deviceUniqueIdentifier);

			SendLog("ShareEnterGameLog");
		}

		/// <summary>
		/// Sent as request 5, with imageData passed as the third string rather than inside the
		/// JSON.
		/// </summary>
		public static void PostPicData(string imageData){
			ClearJson();
			SetJsonValue("client_id","YOUR_PIC_CLIENT_ID");
			SetJsonValue("use_type","1");
			SetJsonValue("upload_type","1");
			SetJsonValue("image_type","1");
			SetJsonValue("client_key","YOUR_PIC_CLIENT_KEY");
			SendLog(5, "", imageData); 
		}
		//校验图片
		public static void CheckPicData(){
			ClearJson();
			SetJsonValue("url","http:\\/\\/images.example\\/avatar\\/sample.248x248.png");
			SendLog(6, "", "");
		}

		/// <summary>
		/// Uses whatever eventname the payload currently holds as the event name.
		/// </summary>
		private static void SendLog(){
			SendLog (m_jsonValue["eventname"].ToString());
		}

		private static void SendLog(string eventName){
			SendLog (4, eventName, "");
		}
		/// <summary>
		/// Every send ends here: the event name goes as the first string, the serialized payload as
		/// the second and szInfo as the third.
		/// </summary>
		private static void SendLog(int reqID, string eventname, string szInfo = ""){
			GLogger.Info ("reqID..." + reqID + ",eventname..." + eventname);
			if(!isReady){
				GLogger.Error("Docking 还没有准备好");
				return;
			}

			string json = JsonMapper.ToJson(m_jsonValue);
			Request (reqID, eventname, json, szInfo);
		}
	}
}

/*
 * Builds the launcher's web API calls and interprets the server's logic result codes. Each Post
 * method packs its arguments into a string-to-string dictionary of form fields, wraps it with a
 * relative endpoint path and the caller's callback in a Message, and hands it to
 * WebNetworkManager, which posts it asynchronously. When a reply arrives, WebNetworkManager asks
 * isLogicError whether the numeric result is a failure; only for SUCCESS does the callback run
 * with the raw reply text, otherwise GetLogicErrorMsg supplies the notice text. Both error methods
 * also change launcher state or open UI for some codes.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Single;

namespace WebMsg
{    
    /// <summary>
    /// Singleton reached through instance; every request method returns at once and reports its
    /// outcome only through the callback it was given.
    /// </summary>
    public class WebMessageManager : MonoSingleton<WebMessageManager>
    {
        #region Augment
        /// <summary>
        /// Only defers to the base singleton setup; this manager keeps no state of its own.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();            
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        #endregion

        #region Request

        /// <summary>
        /// No check is made here that pw equals retypingPw; both go out as fields, and a mismatch
        /// can come back as the RETYPING_PW_NOT_MATCH result. Dictionary.Add throws on a repeated
        /// key, so each field name may appear once per form.
        /// </summary>
        public void PostRequestLauncherSignup(string userName, string pw, string retypingPw, string nation, string organization, string userMail,
            Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("user_name", userName);
            parameters.Add("pw", pw);
            parameters.Add("retyping_pw", retypingPw);
            parameters.Add("nation", nation);
            parameters.Add("organization", organization);
            parameters.Add("user_mail", userMail);

            Message msg = new Message("auth/launcher/signup",
                                      _deleProcessRespons:deleProcessResponse,
                                      _parameters:parameters
                                      );

            // Returns before any reply; the callback fires later, and only if the server answers
            // with SUCCESS.
            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// customerId arrives here as a string and is sent as given, unlike the methods taking a
        /// long that format it with ToString.
        /// </summary>
        public void PostRequestLauncherOptionInfo(string customerId,Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId);

            Message msg = new Message("auth/launcher/optioninfo",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Sends only the name and password; a failed login comes back as USER_NAME_NOT_EXIST or
        /// WRONG_PW, which the error methods below turn into a LOGIN_WAIT control state.
        /// </summary>
        public void PostRequestLauncherLogin(string userName, string pw,
            Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("user_name", userName);
            parameters.Add("pw", pw);

            Message msg = new Message("auth/launcher/userlogin",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Posts to the session disconnect endpoint rather than an auth path; all three identifiers
        /// are sent exactly as the caller passes them.
        /// </summary>
        public void PostRequestLauncherLogout(string customerId, string simulatorName, string sessionKey, Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("customer_id", customerId);
            parameters.Add("simulator_name", simulatorName);
            parameters.Add("session_key", sessionKey);

            Message msg = new Message("session/disconnect",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// The long id is sent as decimal text; for example customerId 1024 becomes the form value
        /// "1024".
        /// </summary>
        public void PostRequestLauncherExecute(long customerId, string simulatorVersionInfo,
            Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId.ToString());            
            parameters.Add("simulator_version_info", simulatorVersionInfo);            

            Message msg = new Message("auth/launcher/execute",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// simulator_name is always sent as an empty string here; the caller cannot supply it.
        /// </summary>
        public void PostRequestWaitToRunning(long customerId, string sessionKey,
            Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId.ToString());
            parameters.Add("session_key", sessionKey);
            parameters.Add("simulator_name", "");

            Message msg = new Message("session/waittorunning",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Reports the running simulator's state on each call; autoMode is sent as its decimal
        /// text, so 1 becomes "1", and simulator_name goes out as an empty string.
        /// </summary>
        public void PostRequestRefresh(long customerId, string sessionKey, string simulatorName, string simulatorVersionInfo, string simulatorState, string mapName, int autoMode, 
            Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId.ToString());
            parameters.Add("session_key", sessionKey);
            parameters.Add("simulator_name", "");
            parameters.Add("simulator_version_info", simulatorVersionInfo);
            parameters.Add("simulator_state", simulatorState);
            parameters.Add("map_name", mapName);
            parameters.Add("auto_mode", autoMode.ToString());            

            Message msg = new Message("session/refresh",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Same three fields as the wait-to-running call, posted to the session retry endpoint
        /// instead.
        /// </summary>
        public void PostRequestRetry(long customerId, string sessionKey, string simulatorName, 
            Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId.ToString());
            parameters.Add("session_key", sessionKey);
            parameters.Add("simulator_name", "");

            Message msg = new Message("session/retry",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// customerId is already a string, so ToString returns the same text; a null customerId
        /// throws here before any request is built.
        /// </summary>
        public void PostRequestPresetInfo(string customerId, Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId.ToString());

            Message msg = new Message("auth/launcher/presetinfo", deleProcessResponse, parameters);

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Looks up configuration by simulator name alone; no customer or session field is sent.
        /// </summary>
        public void PostRequestGetConfigInfo(string simulatorName, Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("simulator_name", simulatorName);

            Message msg = new Message("config/getinfo", deleProcessResponse, parameters);

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Sends its single argument in the simulator_version_info field to the simrunner info
        /// endpoint.
        /// </summary>
        public void PostRequestGetScenarioRunner(string simulatorName, Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("simulator_version_info", simulatorName);

            Message msg = new Message("config/simrunnerinfo", deleProcessResponse, parameters);

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Same single customer_id form as the preset info call, posted to the preset option
        /// endpoint; a null id throws at ToString just the same.
        /// </summary>
        public void PostRequestPresetOptionInfo(string customerId, Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId.ToString());

            Message msg = new Message("auth/launcher/presetoptioninfo", deleProcessResponse, parameters);

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Updates nation, organization and mail for the customer; no password is part of this
        /// form, unlike the password call and the V2 call.
        /// </summary>
        public void PostRequestModifyUserInfo(long customerId,string nation, string organization, string userMail,
            Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId.ToString());            
            parameters.Add("nation", nation);
            parameters.Add("organization", organization);
            parameters.Add("user_mail", userMail);            

            Message msg = new Message("auth/modifyuserinfo",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// As with signup, the retyped password goes to the server unchecked, so a mismatch returns
        /// as a logic error result and the callback is not run.
        /// </summary>
        public void PostRequestModifyUserPassword(long customerId, string pw,string retypingPw,
            Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId.ToString());            
            parameters.Add("pw", pw);
            parameters.Add("retyping_pw", retypingPw);

            Message msg = new Message("auth/modifypassword",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Identifies the user by customer id only; simulator_name is included but empty.
        /// </summary>
        public void PostRequestGetUserInfo(long customerId,Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId.ToString());
            parameters.Add("simulator_name", "");

            Message msg = new Message("auth/getuserinfo",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Sends only the address; the ByModify variant below adds the customer id and uses a
        /// separate endpoint.
        /// </summary>
        public void PostRequestSendVerifyEmail(string email, Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("user_mail", email);

            Message msg = new Message("auth/email/verify", deleProcessResponse, parameters);

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Codes such as MODIFY_MAIL_ALREADY_USE or MODIFY_MAIL_NOT_VERIFIED count as errors in
        /// isLogicError, so the callback sees only a successful reply.
        /// </summary>
        public void PostRequestSendVerifyEmailByModify(long customerId, string email, Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId.ToString());
            parameters.Add("user_mail", email);

            Message msg = new Message("auth/modify/email/verify", deleProcessResponse, parameters);

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Needs both user name and mail; a REQUEST_PW_NOT_EXIST_INFO or MAIL_INFO_NOT_MATCH result
        /// stops before the callback and is shown under its enum name.
        /// </summary>
        public void PostRequestTempPasswordRequest(string userName,string email, Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("user_name", userName);
            parameters.Add("user_mail", email);

            Message msg = new Message("auth/request/temppw", deleProcessResponse, parameters);

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// Combines the profile and password changes in one form and adds admin_key, seven fields
        /// in all, each sent as text.
        /// </summary>
        public void PostRequestModifyUserInfoV2(long customerId, string nation, string organization, string userMail, string pw, string retypingPw, string adminKey,
          Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId.ToString());
            parameters.Add("nation", nation);
            parameters.Add("organization", organization);
            parameters.Add("user_mail", userMail);
            parameters.Add("pw", pw);
            parameters.Add("retyping_pw", retypingPw);
            parameters.Add("admin_key", adminKey);


            Message msg = new Message("auth/modify/userinfo/v2",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        /// <summary>
        /// customerId is added to the form as given, with no conversion.
        /// </summary>
        public void PostRequestVersionPresetTest(string customerId, Message.DeleProcessResponse deleProcessResponse)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            parameters.Add("customer_id", customerId);

            Message msg = new Message("auth/launcher/simulatorversioninfo",
                                      _deleProcessRespons: deleProcessResponse,
                                      _parameters: parameters
                                      );

            WebNetworkManager.instance.PostRequest(msg);
        }

        #endregion

        #region Error Handling
        /// <summary>
        /// Error Type 검사
        /// </summary>
        /// <param name="errorType"></param>
        /// <returns></returns>
        public bool isLogicError(WEB_LOGIC_ERROR_TYPE errorType)
        {
            // Only SUCCESS yields false; every other code, including any number with no named
            // member after the cast in ReceiveResponse, yields true. For example a WRONG_PW result
            // makes ReceiveResponse skip the caller's callback and show a notice instead.
            switch (errorType)
            {
                case WEB_LOGIC_ERROR_TYPE.SUCCESS:
                    return false;
                
                // These input-validation codes need no side effect; the stacked labels fall
                // through to the shared return true.
                case WEB_LOGIC_ERROR_TYPE.USER_NAME_ALREADY_EXIST:
                
                case WEB_LOGIC_ERROR_TYPE.USER_NAME_TOO_SHORT:
                
                case WEB_LOGIC_ERROR_TYPE.USER_NAME_TOO_LONG:
                
                case WEB_LOGIC_ERROR_TYPE.USER_NAME_INVALID_CONDITION:
                
                case WEB_LOGIC_ERROR_TYPE.SIMULATOR_NAME_NOT_EXIST:
                
                case WEB_LOGIC_ERROR_TYPE.NATION_CODE_INVALID:
                
                case WEB_LOGIC_ERROR_TYPE.ORGANIZATION_IS_EMPTY:
                
                case WEB_LOGIC_ERROR_TYPE.RETYPING_PW_NOT_MATCH:
                
                case WEB_LOGIC_ERROR_TYPE.MAIL_INVALID_CONDITION:
                
                case WEB_LOGIC_ERROR_TYPE.MAIL_ALREADY_EXIST:
                
                case WEB_LOGIC_ERROR_TYPE.PW_IS_EMPTY:
                
                case WEB_LOGIC_ERROR_TYPE.PW_NOT_ALLOW_EMPTY_SPACE:
                
                case WEB_LOGIC_ERROR_TYPE.PW_LENGTH_IS_SHORT:
                    return true;              

                // A missing user name puts the launcher back into LOGIN_WAIT with an ID_error
                // result. ReceiveResponse calls GetLogicErrorMsg for the same code afterwards, and
                // that method makes the same SetControlState call again.
                case WEB_LOGIC_ERROR_TYPE.USER_NAME_NOT_EXIST:
                    MonoSingleton<SimulatorControlManager>.instance.SetControlState(LAUNCHER_STAGE.LOGIN_WAIT, LAUNCHER_COMMAND.LOGIN.ToString(), CONTROL_RESULT.ID_error);
                    return true;
                
                // Same as the case above, except that the control result is PW_error.
                case WEB_LOGIC_ERROR_TYPE.WRONG_PW:
                    MonoSingleton<SimulatorControlManager>.instance.SetControlState(LAUNCHER_STAGE.LOGIN_WAIT, LAUNCHER_COMMAND.LOGIN.ToString(), CONTROL_RESULT.PW_error);
                    return true;

                // Subscription, login-count and session codes are failures with no extra action
                // here; GetLogicErrorMsg returns their enum names as the notice text.
                case WEB_LOGIC_ERROR_TYPE.SUBSCRIBE_EXPIRE:
                
                case WEB_LOGIC_ERROR_TYPE.LOGIN_MAX_COUNT_IS_ZERO:
                
                case WEB_LOGIC_ERROR_TYPE.LOGIN_MAX_COUNT_EXCEED_BY_RECOVER:
                
                case WEB_LOGIC_ERROR_TYPE.SESSION_NOT_EXIST:
                
                case WEB_LOGIC_ERROR_TYPE.SESSION_ALREADY_TERMINATED:
                                           
                    return true;
                
                // Opens the license warning dialog with an empty first argument and 5f as the
                // last; the literal text equals Defines.LICENSE_EXCEED but does not read it.
                case WEB_LOGIC_ERROR_TYPE.SESSION_DISCONNECT_BY_OTHERS:
                    MonoSingleton<MainUIManager>.instance.UIOpen(UI_TYPE.WARNINGKEYLOK, new DlgWarningKeyLock.WarningParam(string.Empty,  "License Accounts has been exceeded.", 5f));
                    return true;
                
                // Mail-related codes are failures with no extra action here; their notice text
                // comes from GetLogicErrorMsg.
                case WEB_LOGIC_ERROR_TYPE.MAIL_NOT_ALLOW_EMPTY:
                
                case WEB_LOGIC_ERROR_TYPE.MAIL_NOT_VERIFIED:
                
                case WEB_LOGIC_ERROR_TYPE.MAIL_ALREADY_VERIFIED:
                
                case WEB_LOGIC_ERROR_TYPE.VERIFY_MAIL_NOT_EXIST:
                
                case WEB_LOGIC_ERROR_TYPE.MODIFY_MAIL_NOT_VERIFIED:                
                
                case WEB_LOGIC_ERROR_TYPE.REQUEST_PW_NOT_EXIST_INFO:

                case WEB_LOGIC_ERROR_TYPE.MAIL_INFO_NOT_MATCH:

                case WEB_LOGIC_ERROR_TYPE.MODIFY_MAIL_ALREADY_USE:
                    
                    return true;
                  

                // Any code not listed above lands here and still counts as an error.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Error 입력시 실제 표기해야할 Error Msg Output
        /// </summary>
        /// <param name="errorType"></param>
        /// <returns></returns>
        public string GetLogicErrorMsg(WEB_LOGIC_ERROR_TYPE errorType)
        {
            // Most codes return their enum member name, for example PW_IS_EMPTY gives
            // "PW_IS_EMPTY"; the two login failures return a fixed account message, and codes not
            // listed return "Unknown Error.".
            switch (errorType)
            {
                // SUCCESS also returns its name, though ReceiveResponse asks for a message only
                // after isLogicError has reported a failure.
                case WEB_LOGIC_ERROR_TYPE.SUCCESS:
                
                case WEB_LOGIC_ERROR_TYPE.USER_NAME_ALREADY_EXIST:
                
                case WEB_LOGIC_ERROR_TYPE.USER_NAME_TOO_SHORT:
                
                case WEB_LOGIC_ERROR_TYPE.USER_NAME_TOO_LONG:
                
                case WEB_LOGIC_ERROR_TYPE.USER_NAME_INVALID_CONDITION:
                
                case WEB_LOGIC_ERROR_TYPE.SIMULATOR_NAME_NOT_EXIST:
                
                case WEB_LOGIC_ERROR_TYPE.NATION_CODE_INVALID:
                
                case WEB_LOGIC_ERROR_TYPE.ORGANIZATION_IS_EMPTY:
                
                case WEB_LOGIC_ERROR_TYPE.RETYPING_PW_NOT_MATCH:
                
                case WEB_LOGIC_ERROR_TYPE.MAIL_INVALID_CONDITION:
                
                case WEB_LOGIC_ERROR_TYPE.MAIL_ALREADY_EXIST:
                
                case WEB_LOGIC_ERROR_TYPE.PW_IS_EMPTY:
                
                case WEB_LOGIC_ERROR_TYPE.PW_NOT_ALLOW_EMPTY_SPACE:
                
                case WEB_LOGIC_ERROR_TYPE.PW_LENGTH_IS_SHORT:

                case WEB_LOGIC_ERROR_TYPE.MAIL_NOT_ALLOW_EMPTY:
                
                case WEB_LOGIC_ERROR_TYPE.MAIL_NOT_VERIFIED:
                
                case WEB_LOGIC_ERROR_TYPE.MAIL_ALREADY_VERIFIED:
                
                case WEB_LOGIC_ERROR_TYPE.VERIFY_MAIL_NOT_EXIST:
                
                case WEB_LOGIC_ERROR_TYPE.MODIFY_MAIL_NOT_VERIFIED:
                
                case WEB_LOGIC_ERROR_TYPE.MODIFY_MAIL_ALREADY_USE:

                case WEB_LOGIC_ERROR_TYPE.SUBSCRIBE_EXPIRE:
                case WEB_LOGIC_ERROR_TYPE.LOGIN_MAX_COUNT_IS_ZERO:
                
                case WEB_LOGIC_ERROR_TYPE.LOGIN_MAX_COUNT_EXCEED_BY_RECOVER:
                
                case WEB_LOGIC_ERROR_TYPE.MAIL_INFO_NOT_MATCH:

                case WEB_LOGIC_ERROR_TYPE.SESSION_NOT_EXIST:
                
                case WEB_LOGIC_ERROR_TYPE.SESSION_ALREADY_TERMINATED:
                               
                case WEB_LOGIC_ERROR_TYPE.REQUEST_PW_NOT_EXIST_INFO:
                    return errorType.ToString();
               

                // Besides the control state, when LauncherManager reports the LOGIN_USB login
                // state the main UI is reopened in LOGIN_IDCHECK mode. The text shown does not
                // tell an unknown name from a wrong password.
                case WEB_LOGIC_ERROR_TYPE.USER_NAME_NOT_EXIST:
                    MonoSingleton<SimulatorControlManager>.instance.SetControlState(LAUNCHER_STAGE.LOGIN_WAIT, LAUNCHER_COMMAND.LOGIN.ToString(), CONTROL_RESULT.ID_error);
                    if(LOGIN_STATETYPE.LOGIN_USB == MonoSingleton<LauncherManager>.instance.LOGIN_STATE)
					{
                        MonoSingleton<MainUIManager>.instance.UIOpen(UI_TYPE.MAIN, new UIMain.MainParam(LOGIN_STATETYPE.LOGIN_IDCHECK));
					}
                    return "Account Info Invalid.";
                
                // Identical handling to the unknown-name case, except that the control result is
                // PW_error.
                case WEB_LOGIC_ERROR_TYPE.WRONG_PW:
                    MonoSingleton<SimulatorControlManager>.instance.SetControlState(LAUNCHER_STAGE.LOGIN_WAIT, LAUNCHER_COMMAND.LOGIN.ToString(), CONTROL_RESULT.PW_error);
                    if (LOGIN_STATETYPE.LOGIN_USB == MonoSingleton<LauncherManager>.instance.LOGIN_STATE)
                    {
                        MonoSingleton<MainUIManager>.instance.UIOpen(UI_TYPE.MAIN, new UIMain.MainParam(LOGIN_STATETYPE.LOGIN_IDCHECK));
                    }
                    return "Account Info Invalid.";
                
                // isLogicError has already opened this warning dialog for the same reply, so one
                // such reply leads to two UIOpen calls.
                case WEB_LOGIC_ERROR_TYPE.SESSION_DISCONNECT_BY_OTHERS:
                    MonoSingleton<MainUIManager>.instance.UIOpen(UI_TYPE.WARNINGKEYLOK, new DlgWarningKeyLock.WarningParam(string.Empty, "License Accounts has been exceeded.", 5f));
                    return errorType.ToString();
                
                // Reached by any code not named above; the returned text is fixed.
                default:
                    return "Unknown Error.";
            }

        }

        #endregion
    }
}

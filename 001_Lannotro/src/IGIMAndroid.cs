/*
 * Bridges a Unity game to an Android messaging SDK so it can record, send, download and play voice
 * messages. The static IGIMAndroid class holds one Java client object. CreateInstance must run
 * before any other call, and a successful Login must come before SendCallback, because only login
 * success registers the message listener. Each request builds an AndroidJavaProxy subclass that
 * holds C# delegates; Java calls the proxy's lower-case methods, and several proxies wrap their
 * work in actions queued on SdkActionQueue instead of running it inside the Java callback. Sending
 * chains three steps (build, send, then wait for the transcribed text matched by file id), and
 * downloading can chain into playback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives the result of building a message. The success delegate fires at most once and is then
/// cleared. A build error is only logged, so the send chain stops there and the sender's fail
/// delegate is never called.
/// </summary>
public class IGIMBuildMsgResultCallback : AndroidJavaProxy {
    private IGIMDelegate.VoidJavaObjectDelegate _successCallback = null;
    public IGIMBuildMsgResultCallback():base ("com.iflytek.cloud.im.listener.BuildMsgResultCallback")
    { }
    public void SetSuccessCallback(IGIMDelegate.VoidJavaObjectDelegate callback)
    { this._successCallback = callback; }
    public void onSuccess(AndroidJavaObject msg)
    {
        if (this._successCallback != null)
        {
            this._successCallback((AndroidJavaObject)msg);
            this._successCallback = null;
        }
    }
    /// <summary>
    /// No delegate is involved: the error is written to the log and nothing else happens.
    /// </summary>
    public void onError(AndroidJavaObject msgID, int errorCode)
    { Debugger.LogError(string.Format("构造消息失败，msgID: {0}  errorCode: {1}", msgID, errorCode)); }
}
/// <summary>
/// Runs its delegates directly on the Java callback rather than through SdkActionQueue, and clears
/// each delegate after its first call.
/// </summary>
public class IGIMLoginCallback : AndroidJavaProxy {
    private IGIMDelegate.VoidStringDelegate _successCallback = null;
    private IGIMDelegate.VoidIntDelegate _errorCallback = null;
    public IGIMLoginCallback():base ("com.igimlib.callback.IGIMLoginCallback")
    { }
    public void SetSuccessCallback(IGIMDelegate.VoidStringDelegate callback)
    { this._successCallback = callback; }
    public void SetErrorCallback(IGIMDelegate.VoidIntDelegate callback)
    { this._errorCallback = callback; }
    public void onSuccess(string userName)
    {
        if (this._successCallback != null)
        {
            this._successCallback(userName);
            this._successCallback = null;
        }
    }
    public void onError(int errorCode)
    {
        if (this._errorCallback != null)
        {
            this._errorCallback(errorCode);
            this._errorCallback = null;
        }
    }
}
/// <summary>
/// Routes every message pushed by the SDK. Each message is parsed as an audio message to read its
/// file id. If a callback is waiting under that id, the message is parsed again as a post-text
/// result and its text is handed over. The optional one-shot message delegate then receives the raw
/// message.
/// </summary>
public class IGIMMsgListener : AndroidJavaProxy {
    private AndroidJavaObject _IMClient;
    private IGIMDelegate.VoidJavaObjectDelegate _onMsgCallback = null;
    /// <summary>
    /// Maps a file id to the callback waiting for that file's text. An entry is removed as soon as
    /// its text is delivered, so each waiting callback fires once.
    /// </summary>
    private Dictionary<string, IGIMDelegate.VoidStringDelegate> _receiveList = new Dictionary<string, IGIMDelegate.VoidStringDelegate>();
    public IGIMMsgListener(AndroidJavaObject IMClient)
        : base("com.iflytek.cloud.im.listener.MsgListener")
    { this._IMClient = IMClient;}
    public void AddCallback(string fileId, IGIMDelegate.VoidStringDelegate callback)
    {
        // A duplicate file id keeps the first callback; the later one is ignored without any
        // signal.
        if (!_receiveList.ContainsKey(fileId))
        {
            this._receiveList.Add(fileId, callback);
        }
    }
    public void SetMsgCallback(IGIMDelegate.VoidJavaObjectDelegate callback)
    { this._onMsgCallback = callback; }
    public void onMsg(AndroidJavaObject messageContent)
    {
        // Parsing and delegate calls happen when SdkActionQueue runs this action, not inside the
        // Java callback.
        System.Action operation = () =>
        {
            AndroidJavaObject audioMsg = this._IMClient.Call<AndroidJavaObject>("parse2AudioMsg", messageContent);
            string fileId = audioMsg.Call<string>("getFid");
            // Messages whose file id nobody is waiting for skip straight to the general delegate
            // below.
            if (_receiveList.ContainsKey(fileId))
            {
                AndroidJavaObject postResult = this._IMClient.Call<AndroidJavaObject>("parse2PostTextRlt", messageContent);
                string audioText = postResult.Call<string>("getText");
                this._receiveList[fileId](audioText);
                this._receiveList.Remove(fileId);
            }
            // Only the first message that arrives after SetMsgCallback reaches this delegate,
            // because it is cleared right after the call.
            if (this._onMsgCallback != null)
            {
                this._onMsgCallback(messageContent);
                this._onMsgCallback = null;
            }
        };
        SdkActionQueue.Add(operation);
    }
}
/// <summary>
/// Holds the played file's path so the completion delegate can report which file finished. Pause,
/// start and stop notices are ignored. Completion and error both queue their work and then clear
/// both delegates, so only the first of these two events that the queue runs reaches the caller.
/// </summary>
public class IGIMPlayerListener : AndroidJavaProxy {
    private string _audioPath;

    private IGIMDelegate.VoidStringDelegate _completedCallback = null;
    private IGIMDelegate.VoidIntDelegate _errorCallback = null;
    public IGIMPlayerListener(string audioPath):base ("com.iflytek.cloud.im.record.AudioPlayer$PlayerListener")
    { this._audioPath = audioPath; }
    public void onPause()
    { }
    public void onStart()
    {
    }
    public void onStop()
    {
    }
    public void SetCompletedCallback(IGIMDelegate.VoidStringDelegate callback)
    { this._completedCallback = callback; }
    public void SetErrorCallback(IGIMDelegate.VoidIntDelegate callback)
    { this._errorCallback = callback; }
    public void onCompleted()
    {
        System.Action operation = () =>
        {
            if (this._completedCallback != null)
            {
                this._completedCallback(this._audioPath);
            }
            // Clearing both delegates here turns a later error or completion from the same player
            // into a no-op.
            Dispose();
        };
        SdkActionQueue.Add(operation);
    }
    public void onError(int errorCode)
    {
        // The warning is logged immediately on the Java callback; the delegate itself runs later
        // from the queue.
        Debugger.LogWarning("PlayerList:onError  " + errorCode);
        System.Action operation = () =>
        {
            if (this._errorCallback != null)
            {
                this._errorCallback(errorCode);
            }
            Dispose();
        };
        SdkActionQueue.Add(operation);
    }

    private void Dispose()
    {
        this._errorCallback = null;
        this._completedCallback = null;
    }
}
/// <summary>
/// Recorder events run directly on the Java callback without queueing. The buffer delegate can fire
/// many times, once per buffer, while the start delegate fires once. A finish or an error clears
/// all four delegates, so nothing fires after either one.
/// </summary>
public class IGIMRecordListener : AndroidJavaProxy {
    private IGIMDelegate.VoidBoolDelegate _startCallback = null;
    private IGIMDelegate.VoidIntDoubleDelegate _buffCallback = null;
    private IGIMDelegate.VoidIntDelegate _errorCallback = null;
    private IGIMDelegate.VoidStringDelegate _finishCallback = null;
    public IGIMRecordListener()
        : base("com.iflytek.cloud.im.record.PcmRecorder$PcmRecordListener")
    { }
    public void SetStartCallback(IGIMDelegate.VoidBoolDelegate callback)
    { this._startCallback = callback; }
    public void SetBuffCallback(IGIMDelegate.VoidIntDoubleDelegate callback)
    { this._buffCallback = callback; }
    public void SetErrorCallback(IGIMDelegate.VoidIntDelegate callback)
    { this._errorCallback = callback; }
    public void SetFinishCallback(IGIMDelegate.VoidStringDelegate callback)
    { this._finishCallback = callback; }
    /// <summary>
    /// IGIMAndroid.StartRecording sets only the finish and error delegates, so this and the start
    /// delegate stay null on that path.
    /// </summary>
    public void onRecordBuffer(int length, double volume)
    {
        if (this._buffCallback != null)
        {
            this._buffCallback(length, volume);
        }
    }
    public void onError(int error)
    {
        Debugger.LogWarning("录制错误,错误码: " + error);
        if (this._errorCallback != null)
        {
            this._errorCallback(error);
        }
        Dispose();
    }
    public void onRecordStarted(bool success)
    {
        if (this._startCallback != null)
        {
            this._startCallback(success);
            this._startCallback = null;
        }
    }
    public void onRecordFinished(string filePath)
    {
        if (this._finishCallback != null)
        {
            this._finishCallback(filePath);
        }
        Dispose();
    }
    private void Dispose()
    {
        this._finishCallback = null;
        this._errorCallback = null;
        this._startCallback = null;
        this._buffCallback = null;
    }
}
/// <summary>
/// Handles a download result. It keeps the requested file id so the downloaded file can be renamed
/// to the md5 of that id before the path is reported. Errors report the fixed text "download fail"
/// plus the SDK code.
/// </summary>
public class IGIMResultCallback : AndroidJavaProxy {
    private string _fileId;
    private IGIMDelegate.VoidStringIntDelegate _errorCallback = null;
    private IGIMDelegate.VoidStringDelegate _successCallback = null;
    public IGIMResultCallback(string fileId)
        : base("com.iflytek.cloud.im.listener.ResultCallback")
    { this._fileId = fileId; }
    public void SetErrorCallback(IGIMDelegate.VoidStringIntDelegate callback)
    { this._errorCallback = callback; }
    public void SetSuccessCallback(IGIMDelegate.VoidStringDelegate callback)
    { this._successCallback = callback; }
    public void onError(int errorCode)
    {
        Debugger.LogWarning("下载失败，错误吗：" + errorCode);
        // If no error delegate is set, nothing is queued and Dispose does not run.
        if (this._errorCallback != null)
        {
            System.Action operation = () =>
            {
                // Checked again because another queued action from this object may have cleared
                // the delegates by the time this one runs.
                if (this._errorCallback != null)
                {
                    this._errorCallback("download fail", errorCode);
                }
                Dispose();
            };
            SdkActionQueue.Add(operation);
        }
    }
    public void onSuccess(AndroidJavaObject obj)
    {
        if (this._successCallback != null)
        {
            System.Action operation = () =>
            {
                // Wraps the raw result in the SDK's DownloadInfo object to read the saved file
                // path.
                AndroidJavaObject data = new AndroidJavaObject("com.iflytek.cloud.im.entity.DownloadInfo", obj);
                string srcPath = data.Call<string>("getFilePath");
                // For example, a source path ending in "/abc.amr" gives "abc.amr"; that name and
                // md5(fileId) go to RenameAudio, and the path it returns is what the success
                // delegate receives.
                string fileName = System.IO.Path.GetFileName(srcPath);
                string md5FileName = Util.md5(this._fileId);
                string audioPath = IGIMClient.GetInstance().RenameAudio(fileName, md5FileName);
                if (this._successCallback != null)
                {
                    this._successCallback(audioPath);
                }
                Dispose();
            };
            SdkActionQueue.Add(operation);
        }
    }
    private void Dispose()
    {
        this._successCallback = null;
        this._errorCallback = null;
    }
}
/// <summary>
/// Reuses the same Java interface as IGIMResultCallback but hands the result over as text via
/// ToString. Login uses it, taking that text as the user name. Each delegate runs from the queue
/// and is cleared after its own call.
/// </summary>
public class IGIMResultStringCallback : AndroidJavaProxy {
    private IGIMDelegate.VoidStringDelegate _successCallback = null;
    private IGIMDelegate.VoidIntDelegate _errorCallback = null;
    public IGIMResultStringCallback()
        : base("com.iflytek.cloud.im.listener.ResultCallback")
    { }
    public void SetSuccessCallback(IGIMDelegate.VoidStringDelegate callback)
    { this._successCallback = callback; }
    public void SetErrorCallback(IGIMDelegate.VoidIntDelegate callback)
    { this._errorCallback = callback; }
    public void onSuccess(object data)
    {
        if (this._successCallback != null)
        {
            System.Action operation = () =>
            {
                this._successCallback(data.ToString());
                this._successCallback = null;
            };
            SdkActionQueue.Add(operation);
        }
    }
    public void onError(int errorCode)
    {
        if (this._errorCallback != null)
        {
            System.Action operation = () =>
            {
                this._errorCallback(errorCode);
                this._errorCallback = null;
            };
            SdkActionQueue.Add(operation);
        }
    }
}
/// <summary>
/// Receives send results through the SDK's SendMsgCallback wrapper built in
/// IGIMAndroidSend.SendMsg. A failure is logged at once, and each delegate runs later from the
/// queue and then clears itself.
/// </summary>
public class IGIMSendMessageCallback : AndroidJavaProxy {
    private IGIMDelegate.VoidStringIntDelegate _faileCallback = null;
    private IGIMDelegate.VoidStringLongDelegate _successCallback = null;
    public IGIMSendMessageCallback():base ("com.igimlib.callback.ISendMsgInterface")
    { }
    public void SetFaileCallback(IGIMDelegate.VoidStringIntDelegate callback)
    { this._faileCallback = callback; }
    public void SetSuccessCallback(IGIMDelegate.VoidStringLongDelegate callback)
    { this._successCallback = callback; }
    public void onFaile(string messageId, int errorCode)
    {
        Debugger.LogWarning(string.Format("发送失败: {0}, 错误码: {1}", messageId, errorCode));
        if (_faileCallback != null)
        {
            System.Action operation = () =>
            {
                this._faileCallback(messageId.ToString(), errorCode);
                this._faileCallback = null;
            };
            SdkActionQueue.Add(operation);
        }
    }
    public void onSuccess(string messageId, long seqID)
    {
        if (this._successCallback != null)
        {
            System.Action operation = () =>
            {
                this._successCallback(messageId.ToString(), seqID);
                this._successCallback = null;
            };
            SdkActionQueue.Add(operation);
        }
    }
}

/// <summary>
/// Static entry points over the one SDK client. The client, the message listener and the pending
/// login delegate are shared by every caller.
/// </summary>
public class IGIMAndroid {
    /// <summary>
    /// Set by CreateInstance; every other method here dereferences it.
    /// </summary>
    private static AndroidJavaObject _IMClient;
    private static IGIMMsgListener _receiveCallback = null;
    /// <summary>
    /// Only one login can be pending. A second Login before the first result arrives overwrites
    /// this, and the first result then goes to the second caller.
    /// </summary>
    private static IGIMDelegate.VoidBoolStringDelegate _loginCallback = null;
    public static bool IGIMCheckCanRecord()
    {
        // Asks the SDK's helper class, using the application context, whether recording permission
        // is held.
        AndroidJavaClass mClient = new AndroidJavaClass("com.igimlib.IGIMLib");
        AndroidJavaObject context = AndroidUtils.Activity.Call<AndroidJavaObject>("getApplicationContext");
        return mClient.CallStatic<bool>("isHasPermission", context);
    }
    public static void CreateInstance()
    {
        SdkActionQueue actionQueue = SdkActionQueue.Instance;
        AndroidJavaClass mClient = new AndroidJavaClass("com.iflytek.cloud.im.IMClient");
        AndroidJavaObject context = AndroidUtils.Activity.Call<AndroidJavaObject>("getApplicationContext");
        mClient.CallStatic("createInstance", context);
        _IMClient = mClient.CallStatic<AndroidJavaObject>("getInstance");
    }
    public static void Login(string userName, string token, IGIMDelegate.VoidBoolStringDelegate callback)
    {
        _loginCallback = callback;
        // The user name fills both of the first two User fields; the last two are empty strings.
        AndroidJavaObject userInfo = new AndroidJavaObject("com.iflytek.cloud.im.entity.User", userName, userName, string.Empty, string.Empty);
        IGIMResultStringCallback loginCallback = new IGIMResultStringCallback();
        loginCallback.SetSuccessCallback(LoginSuceess);
        loginCallback.SetErrorCallback(LoginError);
        // The result comes back through IGIMResultStringCallback, so LoginSuceess or LoginError
        // runs from SdkActionQueue.
        _IMClient.Call("login", userInfo, true, token, loginCallback);
    }
    /// <summary>
    /// Registers the message listener before reporting success, so a caller that sends right after
    /// login already has a listener to wait on.
    /// </summary>
    private static void LoginSuceess(string userName)
    {
        // Each successful login creates and registers a fresh listener. File ids still waiting in
        // the previous listener stay there and are no longer reachable through SendCallback.
        RegListen();
        if (_loginCallback != null)
        {
            _loginCallback(true, userName);
            _loginCallback = null;
        }
    }
    public static void SetAudioPath(string dir)
    {
        // Points the SDK at the path that GetAudioConstPath reads from FileConstant.
        _IMClient.Call("setAudioPath", GetAudioConstPath());
    }
    private static void RegListen()
    {
        _receiveCallback = new IGIMMsgListener(_IMClient);
        _IMClient.Call("regMsgListener", _receiveCallback);
    }
    /// <summary>
    /// Throws NullReferenceException if no login has succeeded yet, because the listener is only
    /// created on login success.
    /// </summary>
    public static void SendCallback(string fileId, IGIMDelegate.VoidStringDelegate callback)
    {
        _receiveCallback.AddCallback(fileId, callback);
    }
    private static void LoginError(int errorCode)
    {
        // Cleared before the call, so a new login the callback issues keeps its own callback.
        IGIMDelegate.VoidBoolStringDelegate callback = _loginCallback;
        _loginCallback = null;
        if (callback != null)
        {
            callback(false, "错误码: " + errorCode);
        }
    }
    public static void SendMsg(string audioPath,
        IGIMDelegate.VoidStringStringStringDelegate success,
        IGIMDelegate.VoidStringIntDelegate fail)
    {
        // Each send gets its own IGIMAndroidSend, so concurrent sends keep separate delegates and
        // message content.
        IGIMAndroidSend sendClient = new IGIMAndroidSend(_IMClient);
        sendClient.SetSuccessCallback(success);
        sendClient.SetFailCallback(fail);
        sendClient.Send(audioPath);
    }
    public static void DownMsg(string fileId, IGIMDelegate.VoidStringDelegate success, IGIMDelegate.VoidStringIntDelegate fail)
    {
        IGIMAndroidDown down = new IGIMAndroidDown(_IMClient);
        down.Down(fileId, success, fail);
    }
    public static void DownAndPlayMsg(string fileId, IGIMDelegate.VoidStringDelegate success, IGIMDelegate.VoidIntDelegate error) {
        // The download object captures the current player id now; playback after the download
        // depends on that id being unchanged.
        IGIMAndroidDown down = new IGIMAndroidDown(_IMClient);
        down.DownAndPlay(fileId, success, error);
    }
    public static string GetAudioConstPath()
    {
        AndroidJavaClass FileConstant = new AndroidJavaClass("com.iflytek.cloud.im.core.constant.FileConstant");
        return FileConstant.CallStatic<string>("getPathAudio");
    }
    /// <summary>
    /// Only the finish and error delegates are wired. The finish delegate receives the path the
    /// recorder reports, and either event clears the listener.
    /// </summary>
    public static void StartRecording(string savePath, IGIMDelegate.VoidStringDelegate successCallback, IGIMDelegate.VoidIntDelegate errorCallback)
    {
        IGIMRecordListener recordListener = new IGIMRecordListener();
        recordListener.SetFinishCallback(successCallback);
        recordListener.SetErrorCallback(errorCallback);
        _IMClient.Call("startRecording", savePath, recordListener);
    }
    public static void StopRecording()
    {
        _IMClient.Call("stopRecord");
    }
    /// <summary>
    /// A new listener is created per playback so its completion reports this file's path.
    /// initPlayer must come before startPlay.
    /// </summary>
    public static void PlayAudio(string audioFile, IGIMDelegate.VoidStringDelegate success, IGIMDelegate.VoidIntDelegate error)
    {
        IGIMPlayerListener playerListener = new IGIMPlayerListener(audioFile);
        playerListener.SetCompletedCallback(success);
        playerListener.SetErrorCallback(error);
        _IMClient.Call("initPlayer", audioFile, playerListener);
        _IMClient.Call("startPlay");
    }
    public static void StopPlayer() {
        _IMClient.Call("stopPlay");
    }
    public static void PausePlayer()
    {
        _IMClient.Call("pausePlay");
    }
    public static void ResumePlayer()
    {
    }
}
/// <summary>
/// Performs one download per instance. The player id read at construction is compared with the
/// current id after the download. For example, if 3 was captured and IGIMClient now reports 4, the
/// file stays downloaded but is not played, and the play delegates are dropped.
/// </summary>
public class IGIMAndroidDown {
    private AndroidJavaObject _IMClient;
    private int _playerId;
    private IGIMDelegate.VoidStringDelegate _playSuccessCallback;
    private IGIMDelegate.VoidIntDelegate _playErrorCallback;
    public IGIMAndroidDown(AndroidJavaObject IMClient)
    {
        this._IMClient = IMClient;
        this._playerId = IGIMClient.GetCurPlayerId();
    }
    public void Down(string fileId, IGIMDelegate.VoidStringDelegate success, IGIMDelegate.VoidStringIntDelegate fail)
    {
        IGIMResultCallback downCallback = new IGIMResultCallback(fileId);
        downCallback.SetSuccessCallback(success);
        downCallback.SetErrorCallback(fail);
        // The constant 2 and the file id are passed unchanged to the SDK's download call.
        this._IMClient.Call("downloadFile", 2, fileId, downCallback);
    }
    public void DownAndPlay(string fileId, IGIMDelegate.VoidStringDelegate success, IGIMDelegate.VoidIntDelegate error) {
        this._playSuccessCallback = success;
        this._playErrorCallback = error;
        // Routes the download result to this object's own handlers. A failed download only clears
        // the play delegates, and neither of the caller's delegates is called.
        Down(fileId, OnDownSuccess, OnDownFail);
    }
    private void OnDownSuccess(string audioPath) {
        if (this._playerId == IGIMClient.GetCurPlayerId())
        {
            IGIMAndroid.PlayAudio(audioPath, this._playSuccessCallback, this._playErrorCallback);
        }
        Dispose();
    }

    private void OnDownFail(string msg, int errorCode) {
        Dispose();
    }

    private void Dispose(){
        this._playSuccessCallback = null;
        this._playErrorCallback = null;
    }
}
/// <summary>
/// Sends a recorded file in three steps. Send builds an audio message, and the build callback calls
/// SendMsg. A successful send stores the sequence id, renames the local file to the md5 of the
/// server file id, and registers a wait for the message's text. The caller's success delegate gets
/// the file id, the md5 name and the text only once that text arrives.
/// </summary>
public class IGIMAndroidSend {
    private AndroidJavaObject _IMClient;
    private AndroidJavaObject _msgContent;
    private IGIMDelegate.VoidStringStringStringDelegate _successCallback;
    private IGIMDelegate.VoidStringIntDelegate _failCallback;
    /// <summary>
    /// Passed unchanged to sendMessage as its time limit.
    /// </summary>
    private static readonly long SendMaxTime = 5000;
    public IGIMAndroidSend(AndroidJavaObject IMClient)
    {
        this._IMClient = IMClient;
    }
    public AndroidJavaObject GetMsgContent()
    {
        return this._msgContent;
    }
    /// <summary>
    /// Requires Send to have run first; before that, _msgContent is null.
    /// </summary>
    public string GetMsgJsonStr() {
        AndroidJavaObject json = _msgContent.Call<AndroidJavaObject>("generateFormatMsg");
        return json.Call<string>("toString");
    }
    public void SetSuccessCallback(IGIMDelegate.VoidStringStringStringDelegate callback)
    {
        this._successCallback = callback;
    }
    public void SetFailCallback(IGIMDelegate.VoidStringIntDelegate callback)
    {
        this._failCallback = callback;
    }
    public void Send(string filePath)
    {
        IGIMBuildMsgResultCallback callback = new IGIMBuildMsgResultCallback();
        callback.SetSuccessCallback(SendMsg);
        // Keeps the built message because SendMsgSuccess later sets its sequence id and parses it.
        // The constant arguments go to the SDK as they are.
        this._msgContent = this._IMClient.Call<AndroidJavaObject>(
            "buildAudioMsg",
            "Q5MasterServer",
            filePath,
            false,
            2,
            string.Empty,
            callback);
    }

    private void SendMsg(AndroidJavaObject msg)
    {
        IGIMSendMessageCallback sendCallback = new IGIMSendMessageCallback();
        sendCallback.SetSuccessCallback(SendMsgSuccess);
        sendCallback.SetFaileCallback(SendMsgFail);
        this._IMClient.Call(
            "sendMessage",
            msg,
            SendMaxTime,
            new AndroidJavaObject("com.igimlib.callback.SendMsgCallback", new object[] { sendCallback })
            );
    }
    private void SendMsgSuccess(string messageId, long seqID)
    {
        // The sequence id from the send result is written into the built message before it is
        // parsed to read its file id.
        this._msgContent.Call("setSeqID", seqID);

        AndroidJavaObject msg = _IMClient.Call<AndroidJavaObject>("parse2AudioMsg", this._msgContent);
        string fileFid = msg.Call<string>("getFid");
        // For example, "rec_01.amr" gives "rec_01", which RenameAudio renames to md5 of the server
        // file id, the same name reported to the caller.
        string name = System.IO.Path.GetFileNameWithoutExtension(msg.Call<string>("getName"));
        string md5Name = Util.md5(fileFid);
        IGIMClient.GetInstance().RenameAudio(name, md5Name);
        // Success is reported only when the text for this file id arrives, and Dispose waits until
        // then too.
        IGIMDelegate.VoidStringDelegate getAudioTextCallback = (audioText) =>
        {
            if (_successCallback != null)
            {
                _successCallback(fileFid, md5Name, audioText);
            }
            Dispose();
        };
        // Registers this text callback with IGIMClient under the server file id so the incoming
        // message can be matched to it.
        IGIMClient.GetInstance().AddSendCallback(fileFid, getAudioTextCallback);
    }
    /// <summary>
    /// A failure clears both delegates, so this sender reports nothing more to its caller.
    /// </summary>
    private void SendMsgFail(string messageId, int errorCode)
    {
        if (this._failCallback != null)
        {
            this._failCallback(messageId, errorCode);
        }
        Dispose();
    }

    private void Dispose()
    {
        this._failCallback = null;
        this._successCallback = null;
    }
}

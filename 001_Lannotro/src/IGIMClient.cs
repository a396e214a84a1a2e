/*
 * Wraps a native voice-messaging SDK, reached through IGIMAndroid, in one client object that
 * records, sends, downloads and plays voice files. The constructor registers the instance for
 * GetInstance and creates the native instance. Initialize then logs in, and a successful
 * LoginCallback sets up the audio directory and runs the caller's callback once. The recording,
 * playback, send and download methods all go through CanUse, so before a successful login they
 * only log a warning and return without running their callbacks.
 */
using UnityEngine;
using System;
using System.IO;
using LuaInterface;
using ICSharpCode.SharpZipLib.Zip;

public class IGIMClient
{
    private static IGIMClient _instance;
    public static readonly string AppId = "YOUR_APP_ID"; // IM real time voice SDK appId
    public static readonly string Token = "YOUR_TOKEN";
    /// <summary>
    /// Counts failed logins, including the first attempt. With 3, the first and second failures
    /// each trigger a retry and the third stops, so at most three attempts are made.
    /// </summary>
    private static readonly int ReTryMaxTime = 3;
    private IGIMDelegate.VoidDelegate _loginCallback = null;

    private int _loginRetry = 0;
    private bool _isLogin = false;
    private string _userName;
    private string _userPath;
    private bool _isRecording = false;
    /// <summary>
    /// This is static, so every instance shares it. PlayAudio increments it on each call that
    /// passes the login check, whether the file is played from disk or downloaded.
    /// </summary>
    private static int _curPlayerId;


    public IGIMClient()
    {
        // GetInstance returns the most recently constructed client.
        _instance = this;
        SdkActionQueue actionQueue = SdkActionQueue.Instance;

        CreateInstance(AppId, Token);
    }

    /// <summary>
    /// Both names are resolved inside the audio directory set at login. An existing target is
    /// deleted first because FileInfo.MoveTo does not overwrite, and the absolute target path is
    /// returned.
    /// </summary>
    public string RenameAudio(string source, string target)
    {
        string sourceAbsolutepath = Util.CombinePath(_userPath, source);
        string targetAbsolutepath = Util.CombinePath(_userPath, target);
        FileInfo sourceFileInfo = new FileInfo(sourceAbsolutepath);
        if(!Util.IsFileExist(sourceAbsolutepath))
        {
            Debugger.LogWarning("目标文件不存在：" + sourceAbsolutepath);
        }
        if(Util.IsFileExist(targetAbsolutepath))
        {
            File.Delete(targetAbsolutepath);
        }
        sourceFileInfo.MoveTo(targetAbsolutepath);
        return targetAbsolutepath;
    }

	public bool IsLogin()
	{
        return _isLogin;
	}

    public string GetUserName()
   	{
    	return _userName;
   	}
   	public static int GetCurPlayerId()
    {
    	return _curPlayerId;
    }
    public static IGIMClient GetInstance()
    {
        return _instance;
    }
	public bool IGIMCheckCanRecord()
	{
		return false;
	}

    #region Json

    private void CreateInstance(string appId, string token)
    {
        IGIMAndroid.CreateInstance();
    }

    #endregion Json
    private bool CanUse()
    {
        if (!_isLogin)
        {
            Debugger.LogWarning("语音服务器还没连接上!!!");
        }
        return _isLogin;
    }

    /// <summary>
    /// The callback is kept until the next successful LoginCallback. If the client is already
    /// logged in, Login returns at once and the callback is not run then.
    /// </summary>
    public void Initialize(string userName, IGIMDelegate.VoidDelegate success)
    {
        _loginCallback = success;
        _userName = userName;
        Login(userName);
    }

    public void Login(string userName)
    {
        if (_isLogin)
            return;

        IGIMAndroid.Login(userName, Token, LoginCallback);
    }

    /// <summary>
    /// The login flag is set first so that CanUse reflects the result. On success, the audio
    /// directory is fetched from the SDK, created if missing and passed back to the SDK before the
    /// one-shot callback is run and cleared.
    /// </summary>
    public void LoginCallback(bool isSuccess, string msg)
    {
        _isLogin = isSuccess;
        if (!isSuccess)
        {
            // Counts failures and issues a new login until the limit is reached; the counter is
            // never reset.
            if ((_loginRetry += 1) < ReTryMaxTime)
            {
                Debugger.LogWarning(string.Format("登录失败, 第{0}次重新登录", _loginRetry));
                Login(_userName);
            }
        }
        else
        {
            _userPath = IGIMAndroid.GetAudioConstPath();

            if (!Util.IsDirectoryExist(_userPath))
            {
                Util.CreateDirectory(_userPath);
            }

            IGIMAndroid.SetAudioPath(_userPath);

            if (null != this._loginCallback)
            {
                _loginCallback();
                _loginCallback = null;
            }
        }
    }

    public string GetRandomFileName(string format)
    {
        // The full tick count of the current time is used, so names differ between recordings;
        // the format is appended as the extension.
        string mill = DateTime.Now.Ticks.ToString();
        return mill + format;
    }

    public void StartRecording(IGIMDelegate.VoidStringDelegate success, IGIMDelegate.VoidIntDelegate error)
    {
        if (!CanUse())
            return;

        // The flag is set below and cleared only by StopRecording, so a second start without a
        // stop is refused.
        if(_isRecording)
        {
            Debugger.LogWarning("当前已经开启了录音!!");
            return;
        }
        _isRecording = true;

        IGIMAndroid.StartRecording(GetRandomFileName(".pcm"), success, error);
    }

    public void StopRecording()
    {
        if (!CanUse())
            return;

        // The flag is cleared even when no recording was running.
        _isRecording = false;
        IGIMAndroid.StopRecording();
    }

    //-------------------- Download File

    public void PlayAudio(string fileId , IGIMDelegate.VoidStringDelegate success, IGIMDelegate.VoidIntDelegate error)
    {
        if (!CanUse())
            return;
        // Local audio is looked up under the MD5 of its file id, so the same id always maps to the
        // same path in the audio directory. A file found there is played without calling the
        // download path.
        string md5 = Util.md5(fileId);
        string abslutepath = string.Empty;

        abslutepath = Util.CombinePath(_userPath, md5);
        _curPlayerId++;
      	if (Util.IsFileExist(abslutepath))//file already exists, play it locally
        {
            IGIMAndroid.PlayAudio(abslutepath, success, error);
        }
        else
        {
            IGIMAndroid.DownAndPlayMsg(fileId, success, error);
        }
    }

    public void StopPlayer()
    {
        if (!CanUse())
            return;
        IGIMAndroid.StopPlayer();
    }

    //-------------------- Send File

    public void SendMsg(string audioPath, IGIMDelegate.VoidStringStringStringDelegate success,
        IGIMDelegate.VoidStringIntDelegate fail)
    {
        if (!CanUse())
            return;

        IGIMAndroid.SendMsg(audioPath, success, fail);
    }

    public void AddSendCallback(string fileId, IGIMDelegate.VoidStringDelegate callback)
    {
        if (!CanUse())
            return;

        IGIMAndroid.SendCallback(fileId, callback);
    }

    //-------------------- Download File

    public void DownMsg(string fileId, IGIMDelegate.VoidStringDelegate success, IGIMDelegate.VoidStringIntDelegate fail)
    {
        if (!CanUse())
            return;

        IGIMAndroid.DownMsg(fileId, success, fail);
    }

}

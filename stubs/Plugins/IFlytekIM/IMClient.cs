// Stand-in for the Java side of the voice-chat Android SDK (IM client, recorder, player) and of the game's
// com.igimlib glue, as IGIMAndroid calls them through AndroidJavaObject. An in-process IM server keeps the uploaded
// clips by file id and hands each sent message to every logged-in client's listener. The recorder writes the
// microphone's PCM (16 kHz, 16-bit mono; silence unless a test feeds Microphone) to the audio folder; the player
// plays a clip at once; speech recognition gives the text Recognizer maps the clip to (none by default).
// Answers come back through the proxies as the SDK's threads would call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace IFlytekIM
{
    [JavaClass("com.iflytek.cloud.im.entity.User")]
    public class User
    {
        public readonly string userId, nickName;
        public User(string userId, string nickName, string avatar, string extra) { this.userId = userId; this.nickName = nickName; }
    }

    [JavaClass("com.iflytek.cloud.im.core.constant.FileConstant")]
    public class FileConstant
    {
        public static string getPathAudio() { return Path.Combine(Application.persistentDataPath, "iflytek", "audio"); }
    }

    [JavaClass("com.iflytek.cloud.im.entity.DownloadInfo")]
    public class DownloadInfo
    {
        public readonly string filePath;
        public DownloadInfo(string filePath) { this.filePath = filePath; }
        public DownloadInfo(DownloadInfo other) { filePath = other.filePath; }
        public string getFilePath() { return filePath; }
    }

    public class MessageContent
    {
        public readonly string to, filePath, name, msgId = Guid.NewGuid().ToString("N");
        public string fid;
        public long seqId;
        public MessageContent(string to, string filePath) { this.to = to; this.filePath = filePath; name = Path.GetFileName(filePath) + ".spx"; }
        public void setSeqID(long seq) { seqId = seq; }
        public string generateFormatMsg() { return "{\"to\":\"" + to + "\",\"fid\":\"" + fid + "\",\"name\":\"" + name + "\",\"seq\":" + seqId + "}"; }
    }

    public class AudioMsg
    {
        readonly MessageContent _m;
        public AudioMsg(MessageContent m) { _m = m; }
        public string getFid() { return _m.fid; }
        public string getName() { return _m.name; }
    }

    public class PostTextResult
    {
        readonly string _text;
        public PostTextResult(string text) { _text = text; }
        public string getText() { return _text; }
    }

    /// <summary>The game's Java glue: hands the SDK's send answer to an ISendMsgInterface proxy.</summary>
    [JavaClass("com.igimlib.callback.SendMsgCallback")]
    public class SendMsgCallback
    {
        readonly AndroidJavaProxy _target;
        public SendMsgCallback(AndroidJavaProxy target) { _target = target; }
        public void onSuccess(string msgId, long seq) { _target.Invoke("onSuccess", new object[] { msgId, seq }); }
        public void onFail(string msgId, int errorCode) { _target.Invoke("onFaile", new object[] { msgId, errorCode }); }
    }

    [JavaClass("com.iflytek.cloud.im.IMClient")]
    public class IMClient
    {
        public const int ErrorNotLoggedIn = 10110, ErrorNoFile = 10111, ErrorEmptyUser = 10112, ErrorRecording = 10113;
        /// <summary>What the microphone hears next: PCM bytes a test feeds; silence when empty.</summary>
        public static byte[] Microphone = new byte[0];
        /// <summary>The recognizer's answers by clip content (Base64 of the PCM); a clip it does not know gives "".</summary>
        public static readonly Dictionary<string, string> Recognizer = new Dictionary<string, string>();
        static readonly Dictionary<string, byte[]> s_server = new Dictionary<string, byte[]>();
        static readonly List<IMClient> s_online = new List<IMClient>();
        static IMClient s_instance;
        static long s_seq;
        static IMClient()
        {
            Player.ResetHooks += () => { s_instance = null; s_online.Clear(); s_server.Clear(); Recognizer.Clear(); Microphone = new byte[0]; };
        }

        User _user;
        string _audioPath;
        AndroidJavaProxy _listener, _recordListener, _playerListener;
        string _recordPath, _playPath;

        public static void createInstance(object context) { s_instance = new IMClient(); }
        public static IMClient getInstance() { return s_instance; }

        public void login(User user, bool autoLogin, string token, AndroidJavaProxy callback)
        {
            if (string.IsNullOrEmpty(user.userId)) { callback.Invoke("onError", new object[] { ErrorEmptyUser }); return; }
            _user = user;
            lock (s_online) if (!s_online.Contains(this)) s_online.Add(this);
            callback.Invoke("onSuccess", new object[] { user.userId });
        }

        public void setAudioPath(string path) { _audioPath = path; }
        public void regMsgListener(AndroidJavaProxy listener) { _listener = listener; }

        public void startRecording(string savePath, AndroidJavaProxy listener)
        {
            if (_recordListener != null) { listener.Invoke("onError", new object[] { ErrorRecording }); return; }
            _recordListener = listener;
            _recordPath = Path.Combine(_audioPath ?? FileConstant.getPathAudio(), savePath);
            listener.Invoke("onRecordStarted", new object[] { true });
        }

        public void stopRecord()
        {
            if (_recordListener == null) return;
            var listener = _recordListener;
            _recordListener = null;
            byte[] pcm = Microphone;
            Microphone = new byte[0];
            Directory.CreateDirectory(Path.GetDirectoryName(_recordPath));
            File.WriteAllBytes(_recordPath, pcm);
            listener.Invoke("onRecordBuffer", new object[] { pcm.Length, pcm.Length == 0 ? 0.0 : pcm.Average(b => (double)Math.Abs((int)(sbyte)b)) });
            listener.Invoke("onRecordFinished", new object[] { _recordPath });
        }

        /// <summary>Encodes the clip for sending; the build answer comes before the content is handed back.</summary>
        public MessageContent buildAudioMsg(string to, string filePath, bool isGroup, int type, string extra, AndroidJavaProxy callback)
        {
            if (!File.Exists(filePath)) { callback.Invoke("onError", new object[] { null, ErrorNoFile }); return null; }
            var msg = new MessageContent(to, filePath);
            callback.Invoke("onSuccess", new object[] { msg });
            return msg;
        }

        /// <summary>Uploads the clip: it gets a file id and a sequence number, and every client online receives it.</summary>
        public void sendMessage(MessageContent msg, long timeout, SendMsgCallback callback)
        {
            if (_user == null) { callback.onFail(msg.msgId, ErrorNotLoggedIn); return; }
            byte[] clip = File.ReadAllBytes(msg.filePath);
            msg.fid = Guid.NewGuid().ToString("N").Substring(0, 16);
            lock (s_server) s_server[msg.fid] = clip;
            callback.onSuccess(msg.msgId, ++s_seq);
            foreach (var c in s_online.ToArray())
                if (c._listener != null) c._listener.Invoke("onMsg", new object[] { msg });
        }

        public AudioMsg parse2AudioMsg(MessageContent msg) { return new AudioMsg(msg); }

        public PostTextResult parse2PostTextRlt(MessageContent msg)
        {
            byte[] clip;
            lock (s_server) s_server.TryGetValue(msg.fid ?? "", out clip);
            string text;
            return new PostTextResult(clip != null && Recognizer.TryGetValue(Convert.ToBase64String(clip), out text) ? text : "");
        }

        public void downloadFile(int type, string fileId, AndroidJavaProxy callback)
        {
            byte[] clip;
            lock (s_server) s_server.TryGetValue(fileId ?? "", out clip);
            if (_user == null || clip == null) { callback.Invoke("onError", new object[] { _user == null ? ErrorNotLoggedIn : ErrorNoFile }); return; }
            string path = Path.Combine(_audioPath, fileId + ".pcm");
            File.WriteAllBytes(path, clip);
            callback.Invoke("onSuccess", new object[] { new DownloadInfo(path) });
        }

        public void initPlayer(string file, AndroidJavaProxy listener) { _playPath = file; _playerListener = listener; }

        public void startPlay()
        {
            var listener = _playerListener;
            if (listener == null) return;
            if (!File.Exists(_playPath)) { listener.Invoke("onError", new object[] { ErrorNoFile }); return; }
            listener.Invoke("onStart", new object[0]);
            listener.Invoke("onCompleted", new object[0]);
        }

        public void stopPlay() { if (_playerListener != null) _playerListener.Invoke("onStop", new object[0]); _playerListener = null; }
        public void pausePlay() { if (_playerListener != null) _playerListener.Invoke("onPause", new object[0]); }
    }
}

// 安卓端替身：AndroidJavaClass/AndroidJavaObject 的桥（按名字反射调用），以及游戏的 Java 活动
// com.obsatra.game.qqxxl.UnityPlayerActivity（广告、微信、数据服务器）。活动像 Java 端那样在下一帧用
// SendMessage 回复名为 "GameManager" 的物体：广告总是播完；提现是一笔付款，除非测试自己允许，否则拒绝；
// 数据服务器保存发给它的值。
// Stand-in for the Android Java side: the JNI bridge and the game's activity (ads, WeChat, data server).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal object instance;
        internal Type type;

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)Invoke(methodName, args);
        /// <summary>
        /// Methods are found by .NET reflection on the name alone, unlike Unity, which calls into
        /// Java through JNI with a signature built from the arguments.
        /// </summary>
        object Invoke(string methodName, object[] args) =>
            type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Invoke(instance, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            // The class name is looked up as a .NET type in the loaded assemblies, not as a Java
            // class.
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
        }

        public T GetStatic<T>(string fieldName)
        {
            object value = type?.GetField(fieldName, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            // Static fields are read by reflection, and an AndroidJavaObject result wraps the .NET
            // value.
            if (typeof(T) == typeof(AndroidJavaObject))
                return value == null ? default : (T)(object)new AndroidJavaObject { instance = value, type = value.GetType() };
            return (T)value;
        }
    }
}

namespace com.obsatra.game.qqxxl
{
    public class UnityPlayerActivity
    {
        public static UnityPlayerActivity m_instance = new UnityPlayerActivity();

        // 服务器上的玩家记录（重启、重装都还在）
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        static string gameData;
        static bool wechatLogin;
        /// <summary>提现是付款：只有测试自己的调用可以放行</summary>
        public static bool AllowTixian;

        public static void ResetServer()
        {
            ints.Clear();
            floats.Clear();
            gameData = null;
            wechatLogin = false;
            AllowTixian = false;
        }

        static void Send(string method, string message) =>
            Host.PostNextFrame(() => GameObject.Find("GameManager")?.SendMessage(method, message));

        public void showRewardVideo(string pos) => Send("VideoReward", "奖励已发放");
        public void showInterstitial(string pos) { }
        public void ShowAdFlow() { }
        public void HideMessage() { }
        public string GetLevelWindow(string pos) => "";

        public void WeChatAnonymousLogin() => Send("WeChatAnyLoginSucceed", "登录成功");
        public void WechatLogin()
        {
            wechatLogin = true;
            Send("LoginSucceed", "微信登录成功");
        }
        public bool isLogin() => wechatLogin;
        public string GetWeiXinUseId() => wechatLogin ? "wx_player" : null;
        public void WeixinTixian(string pos) => Send(AllowTixian ? "TiXianSucceed" : "TiXianFail", AllowTixian ? "提现成功" : "提现失败");

        public void SubmitDataInt(string key, int value) => ints[key] = value;
        public void SubmitDataFloat(string key, float value) => floats[key] = value;
        public void SubmitGameData(string data)
        {
            gameData = data;
            Send("SubGDSucceed", "");
        }

        public void GetGameInfo()
        {
            string speeds = string.Join(",", floats.Select(kv => $"{{\"waKey\":\"{kv.Key}\",\"hongbaoSpeed\":{kv.Value.ToString(CultureInfo.InvariantCulture)}}}"));
            string numbers = string.Join(",", ints.Select(kv => $"\"{kv.Key}\":{kv.Value}"));
            Send("GetAllDataSucceed", $"{{\"hongbaoSpeed\":[{speeds}],\"numericCalculate\":{{{numbers}}}}}");
        }

        public void GetGameData()
        {
            if (gameData == null) Send("GetGDFail", "");
            else Send("GetGDSucceed", gameData);
        }
    }
}

// Stand-in of the Android bridge of the Google Play Games plugin (Google.Developers.JavaObjWrapper and the
// Com.Google.Android.Gms wrapper types that src/Com/ builds on). There is no Java VM here: a wrapper holds
// its pointer, and a call answers the type's default value.
using System;

namespace Google.Developers
{
    public class JavaObjWrapper
    {
        public IntPtr RawObject { get; private set; }
        protected JavaObjWrapper() { }
        public JavaObjWrapper(IntPtr rawObject) { RawObject = rawObject; }
        protected void CreateInstance(string className, object[] args) { RawObject = IntPtr.Zero; }
        public T InvokeCall<T>(string name, string sig, object[] args) { return default(T); }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    using global::Google.Developers;

    public interface IResult { }
    public class ApiClient : JavaObjWrapper { public ApiClient(IntPtr ptr) : base(ptr) { } }
    public class ApiStatus : JavaObjWrapper { public ApiStatus(IntPtr ptr) : base(ptr) { } }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    using global::Google.Developers;
    using Com.Google.Android.Gms.Common.Api;

    public interface ILoadPlayerStatsResult : IResult { }
    public interface PlayerStats { }
    public class PlayerStatsImpl : JavaObjWrapper, PlayerStats { public PlayerStatsImpl(IntPtr ptr) : base(ptr) { } }
}

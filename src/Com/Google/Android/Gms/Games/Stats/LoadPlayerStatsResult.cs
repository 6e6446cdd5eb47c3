using System;
using Google.Developers;
using Com.Google.Android.Gms.Common.Api;
namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary> / \brief Wrapper for the Java class com.google.android.gms.games.stats.Stats.LoadPlayerStatsResult</summary>
	public class LoadPlayerStatsResult : JavaObjWrapper, ILoadPlayerStatsResult, IResult
	{
		/// <summary> \brief The path for the Java class com.google.android.gms.games.stats.Stats.LoadPlayerStatsResult</summary>
		private const string ClassName = "com/google/android/gms/games/stats/Stats$LoadPlayerStatsResult";
		/// <summary> / \brief Wrapper for the method LoadPlayerStatsResult.getPlayerStats() </summary>
		public PlayerStats getPlayerStats()
		{
			IntPtr result = InvokeCall< IntPtr >("getPlayerStats", "()Lcom/google/android/gms/games/stats/PlayerStats;", new object[]{});
			return new PlayerStatsImpl(result);
		}

		/// <summary> / \brief Wrapper for the method LoadPlayerStatsResult.getStatus() </summary>
		public ApiStatus getStatus()
		{
			IntPtr result = InvokeCall< IntPtr >("getStatus", "()Lcom/google/android/gms/common/api/Status;", new object[]{});
			return new ApiStatus(result);
		}

		/// <summary> / \brief Constructor for LoadPlayerStatsResult </summary>
		/// <param name="ptr"> ptr </param>
		public LoadPlayerStatsResult(IntPtr ptr) : base(ptr)
		{
		}
	}
}

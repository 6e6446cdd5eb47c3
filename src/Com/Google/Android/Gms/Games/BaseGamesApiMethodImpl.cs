using System;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Common;
using Google.Developers;
namespace Com.Google.Android.Gms.Games
{
	/// <summary> / \brief Wrapper for the Java class com.google.android.gms.games.Games.BaseGamesApiMethodImpl</summary>
	public class BaseGamesApiMethodImpl< R > : JavaObjWrapper where R : IResult
	{
		/// <summary> \brief The path for the Java class com.google.android.gms.games.Games.BaseGamesApiMethodImpl</summary>
		private const string ClassName = "com/google/android/gms/games/Games$BaseGamesApiMethodImpl";
		/// <summary> / \brief Constructor for BaseGamesApiMethodImpl </summary>
		/// <param name="ptr"> ptr </param>
		public BaseGamesApiMethodImpl(IntPtr ptr) : base(ptr)
		{
		}

		/// <summary> / \brief Constructor for BaseGamesApiMethodImpl </summary>
		/// <param name="apiClient"> apiClient </param>
		public BaseGamesApiMethodImpl(ApiClient apiClient)
		{
			CreateInstance(ClassName, new object[]{apiClient});
		}
	}
}

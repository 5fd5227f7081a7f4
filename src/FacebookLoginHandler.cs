using System;
using Services;

/// <summary>
/// Signs the player in with the social account when the player asks: it keeps the player's id
/// and name, loads the friends, starts the backend session and unlocks the login reward.
/// </summary>
public class FacebookLoginHandler : MonoSingleton<FacebookLoginHandler>
{
	public Action<bool> onLoginProcessCompleted;
	public Action<bool> onAchievementsRecieved;

	public bool IsLoggingIn { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		KeepForRun();
	}

	public void Login()
	{
		IsLoggingIn = true;
		SignIn.Player player = SignIn.Login();
		Prefs.SetFacebookId(player.id);
		Prefs.SetFacebookName(player.name);
		MonoSingleton<Friends>.Instance.Load();
		MonoSingleton<WebBackendHandler>.Instance.Login();
		DataStorage.Equipment.Get(DataStorage.Configuration.LoginRewardEquipmentId).Unlock();
		if (onAchievementsRecieved != null)
		{
			onAchievementsRecieved(true);
		}

		IsLoggingIn = false;
		if (onLoginProcessCompleted != null)
		{
			onLoginProcessCompleted(true);
		}
	}
}

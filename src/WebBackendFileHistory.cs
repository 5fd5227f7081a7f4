using System.Collections;
using System.IO;
using Backend;
using UnityEngine;

/// <summary>
/// Fetches the file history from the game backend and downloads each file that is newer than the
/// saved copy, showing DOWNLOADING (n / m) on the start loading screen meanwhile.
/// </summary>
public class WebBackendFileHistory : MonoSingleton<WebBackendFileHistory>
{
	/// <summary>
	/// Of the downloads, from 0 to 1; 1 when all are done.
	/// </summary>
	public float Progress { get; private set; }

	public static string Folder { get { return Path.Combine(Application.persistentDataPath, "Downloads"); } }

	private IEnumerator Start()
	{
		GameBackend.FileVersion[] history = GameBackend.GetFileHistory();

		int total = 0;
		for (int i = 0; i < history.Length; i++)
		{
			if (IsNewer(history[i]))
				total++;
		}

		Directory.CreateDirectory(Folder);
		int count = 0;
		for (int i = 0; i < history.Length; i++)
		{
			GameBackend.FileVersion file = history[i];
			if (!IsNewer(file))
				continue;

			if (LoadingScreenStart.Instance != null)
			{
				LoadingScreenStart.Instance.Set(LoadingScreenStart.EType.Downloading, count + 1, total);
			}
			yield return null;

			byte[] data = GameBackend.Download(file.name);
			if (data != null)
			{
				File.WriteAllBytes(Path.Combine(Folder, file.name), data);
				CPlayerPrefs.SetInt(Key(file.name), file.version);
			}

			count++;
			Progress = count / (float)total;
		}

		Progress = 1F;
		if (total > 0 && LoadingScreenStart.Instance != null)
		{
			LoadingScreenStart.Instance.Set(LoadingScreenStart.EType.Loading, 0, 0);
		}
	}

	private static bool IsNewer(GameBackend.FileVersion file)
	{
		return file.version > CPlayerPrefs.GetInt(Key(file.name));
	}

	private static string Key(string name)
	{
		return "FileHistory" + name;
	}
}

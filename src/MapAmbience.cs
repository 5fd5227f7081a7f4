/*
 * Plays the ambience clip for the map world currently in view while the map camera is enabled, and
 * stops ambience once the camera is off. Update restarts playback whenever the viewable world
 * changes or ambience has stopped.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;

public class MapAmbience : MonoBehaviour
{
	private MapRoot root;
	private MapWorld current;
	private UIAudioController controller;

	[Header("Ambience")]
	[SerializeField]
	private EAudioClip[] clips = new EAudioClip[0];
	
	[Header("Map settings")]
	[SerializeField]
	private float yMapOffset = -3.0f;

    private void Start()
	{
		controller = Object.FindObjectOfType<UIAudioController>();
		root = GetComponent<MapRoot>();

		if (controller == null)
		{
			// With no controller the component turns itself off, so Update never runs and never
			// dereferences controller.
			enabled = false;
		}
	}

	private void Update()
	{
		if (root.MapCamera.IsCameraEnabled)
		{
			MapWorld world = root.GetViewableWorld(yMapOffset);

			if (current == null || current.WorldId != world.WorldId || !controller.IsAmbiencePlaying())
			{
				current = world;
				
				Play();
			}
		}
		else if (controller.IsAmbiencePlaying())
		{
			Stop();
		}
	}

	public void Play()
	{
		// World ids past the end of clips fall back to None; for example, WorldId 3 with two clips
		// plays None.
		EAudioClip audioClip = current.WorldId < clips.Length ? clips[current.WorldId] : EAudioClip.None;

		controller.PlayAmbience(audioClip);
	}

	public void Stop()
	{
		controller.StopAmbience();
	}
}

/*
 * Moves the map boat along authored spline routes between worlds, flipping it to face its
 * direction of travel and switching renderer sorting partway along. Awake places the boat on a
 * route based on the last unlocked world, but does not make that route current, so Update does not
 * advance it. Play(toWorldId) starts the route that ends at that world, subscribes to its
 * completion, and starts the sail clip and sound. Update then advances that route by scaled time
 * and ticks the current clip. On completion the boat returns to the idle clip, stops the sound and
 * clears the route.
 */
using System;
using UnityEngine;

public class MapBoat : MonoBehaviour
{
    /// <summary>
    /// One authored path between two worlds. time accumulates in the same units as length, so time
    /// / length is the fraction of the spline travelled.
    /// </summary>
    [Serializable]
    private class Route
    {
        [Header("Destination")]
		[SerializeField]
        private int _fromWorldId;
        [SerializeField]
        private int _toWorldId;

        [Header("Hierarchy")]
        [SerializeField]
        private int hiearchySortingStart;
        [SerializeField]
        private int hiearchySortingEnd;
        [SerializeField]
        private float hierarchyChangeTime;

        [Header("Points")]
        [SerializeField]
        private Vector3[] points = new Vector3[2];
        private GoSpline spline;
        /// <summary>
        /// Sum of the straight segment lengths between authored points, used as the route's
        /// duration; for example, points (0,0), (3,4), (3,10) give 5 + 6 = 11.
        /// </summary>
        private float length;
        private float time;
		public Action onComplete;

		public int FromWorldId
		{
			get { return _fromWorldId; }
		}

		public int ToWorldId
		{
			get { return _toWorldId; }
		}

		public float NormalizedTime
		{
			// The clamp keeps overshoot at 1; for example, time 12 over length 10 reports 1.
			get { return Mathf.Clamp01(time / length); }
		}

        private void Construct(Transform transform = null)
        {
			// HACK: Make spline with 2 points
			Vector3[] controlPoints = new Vector3[2];
			// Inserts the authored points between the two slots, which are left for the duplicated
			// end points.
			ArrayUtility.InsertRange(ref controlPoints, points, 1);
			// Duplicating the first and last points pads the spline ends; for example, authored A,
			// B, C becomes A, A, B, C, C.
			controlPoints[0] = controlPoints[1];
			controlPoints[controlPoints.Length - 1] = controlPoints[controlPoints.Length - 2];

			// Create spline
			spline = new GoSpline(controlPoints);
			spline.buildPath();

            // Calculate approximate length
            length = 0.0f;
			for (int i = 0; i < points.Length - 1; i++)
			{
				length += (points[i] - points[i + 1]).magnitude;
			}

            // Set scale to look left or right
            if (transform != null)
            {
                // Samples 10% along the path to choose the facing before any movement has
                // happened.
                Vector3 position = spline.getPointOnPath(0.1f);
                Vector3 direction = position - transform.position;

                // A near-zero horizontal step keeps the current facing instead of flipping.
                if (!Mathf.Approximately(0.0f, direction.x))
                {
                    transform.localScale = new Vector3(direction.x < 0 ? -1.0f : +1.0f, 1, 1);
                }
            }
        }

        public void Play(Transform transform)
        {
            // The spline is rebuilt on every play, so edits to the points take effect.
            Construct(transform);

            SetSorting(transform, hiearchySortingStart);

            time = 0.0f;

            // A zero-length update snaps the transform to the start of the path.
            DoUpdate(0.0f, transform);
        }

        public void DoUpdate(float deltaTime, Transform transform)
        {
            time += deltaTime;

            // Apply spline position
            Vector3 position = spline.getPointOnPath(time / length);
            // Direction is measured before the move, so facing follows this frame's displacement.
            Vector3 direction = position - transform.position;
            transform.position = position;

            // Apply scaling depending on movement direction
            if (!Mathf.Approximately(0.0f, direction.x))
            {
                transform.localScale = new Vector3(direction.x < 0 ? -1.0f : +1.0f, 1, 1);
            }

            // Update sorting once passed a certain amount of time
            if (hierarchyChangeTime * length < time)
            {
                // hierarchyChangeTime is a fraction of length; for example, 0.5 with length 10
                // switches to the end sorting once time passes 5, and it is reapplied every frame
                // after that.
                SetSorting(transform, hiearchySortingEnd);
			}

            // Invoke route completed
			if (time > length && onComplete != null)
			{
				// Fires on every update after time passes length until the handler unsubscribes;
				// MapBoat's handler removes itself and clears the route.
				onComplete.Invoke();
			}
        }

        private void SetSorting(Transform transform, int index)
        {
            // Set child objects sorting to array index
            Renderer[] renderers = transform.GetComponentsInChildren<Renderer>(true);

            for (int i = 0; i < renderers.Length; i++)
            {
                Renderer renderer = renderers[i];

                // Renderers get consecutive orders from index, keeping their relative layering;
                // for example, index 100 with three renderers gives 100, 101, 102.
                renderer.sortingOrder = i + index;
            }
        }

        public void DrawGizmos()
        {
            // In play mode the spline is built once and kept; in edit mode it is rebuilt for each
            // draw and then dropped, so point edits show immediately.
            if (Application.isPlaying == true)
            {
                if (spline == null)
                {
                    Construct();
                }

                spline.drawGizmos();
            }
            else
            {
                Construct();

                spline.drawGizmos();

                spline = null;
            }
        }
    }

	/// <summary>
	/// A named set of objects to toggle and modifiers to run, looked up by Name as Idle or Sail.
	/// </summary>
	[Serializable]
	private class Clip
	{
		[Header("Options")]
		[SerializeField]
		private string _name = string.Empty;
		
		[Header("Components")]
		[SerializeField]
		private MapModifier[] modifiers = new MapModifier[0];
		
		[SerializeField]
		private GameObject[] objectsEnable = new GameObject[0];

		[SerializeField]
		private GameObject[] objectsDisable = new GameObject[0];

		public string Name
		{
			get { return _name; }
		}

		public void Play()
		{
			for (int i = 0; i < objectsEnable.Length; i++)
			{
				objectsEnable[i].SetActive(true);
			}

			for (int i = 0; i < objectsDisable.Length; i++)
			{
				objectsDisable[i].SetActive(false);
			}

			for (int i = 0; i < modifiers.Length; i++)
			{
				// Reset modifier to initial state
				modifiers[i].Reset();
				modifiers[i].Go();
			}
		}

		public void DoUpdate(float deltaTime)
		{
			for (int i = 0; i < modifiers.Length; i++)
			{
				modifiers[i].DoUpdate(deltaTime);
			}
		}
	}

	[Header("Setup")]
	[SerializeField]
	private int fromWorldId;
	[SerializeField]
	private int toWorldId;

	[Header("Routes")]
	[SerializeField]
	private Route[] routes = new Route[0];
	[SerializeField]
	private float speed = 1.0f;
	/// <summary>
	/// Set only through Play and cleared on completion or failed lookup, so IsPlaying is false
	/// after Awake.
	/// </summary>
	private Route currentRoute;

	[Header("Clips")]
	[SerializeField]
	private Clip[] clips = new Clip[0];
	private Clip currentClip;

	[Header("Audio")]
	[SerializeField]
	private EAudioClip sailClip = EAudioClip.MapBoatSailing;

	public bool IsPlaying
	{
		get { return currentRoute != null; }
	}

	public float NormalizedTime
	{
		// Reports 1 when no route is active, so an idle boat reads as finished.
		get { return currentRoute != null ? currentRoute.NormalizedTime : 1.0f; }
	}

	private void Awake()
	{
		Data.LevelInfo last = DataStorage.Worlds.GetLastUnlocked();
		Route route = null;

		// Boat is first to set up, sail to last route to unlocked
		if (last == null)
		{
			// With nothing unlocked the boat starts on the first route, which must exist.
			routes[0].Play(transform);
		}
		else if (last.WorldId <= fromWorldId)
		{
			// Progress at or before fromWorldId places the boat at the start of the route leaving
			// that world. Worlds strictly between fromWorldId and toWorldId play no route.
			if (TryGetFromRoute(fromWorldId, out route))
			{
				route.Play(transform);
			}
		}
		else if (last.WorldId >= toWorldId)
		{
			if (TryGetToRoute(toWorldId, out route))
			{
				route.Play(transform);
				// Advancing far past the length marks the route as travelled, which also applies
				// the end sorting.
				route.DoUpdate(float.MaxValue, transform);
			}
		}

		// Begin idle animation
		PlayClip("Idle");
	}

	private void Update()
	{
		if (currentRoute != null)
		{
			// Route time advances by deltaTime times speed, so speed is length units per second.
			currentRoute.DoUpdate(Time.deltaTime * speed, transform);
		}

		if (currentClip != null)
		{
			currentClip.DoUpdate(Time.deltaTime);
		}
	}

	public void Play(int toWorldId)
	{
		if (currentRoute != null)
		{
			// The previous route is unsubscribed first so that its completion no longer calls back
			// into this boat.
			currentRoute.onComplete -= OnRouteCompleted;
		}

		// On failure the lookup writes a throwaway Route into currentRoute, so the else branch
		// resets it to null to keep IsPlaying false.
		if (TryGetToRoute(toWorldId, out currentRoute))
		{
			currentRoute.onComplete += OnRouteCompleted;
			currentRoute.Play(transform);

			PlayClip("Sail");

			if (MonoSingleton<UIAudioController>.Instance != null)
			{
				MonoSingleton<UIAudioController>.Instance.PlaySfx(sailClip);
			}
		}
		else
		{
			PlayClip("Idle");
			currentRoute = null;
		}
	}

	private void PlayClip(string name)
	{
		// A failed lookup yields a blank Clip, which is replaced by null so Update skips it.
		if (TryGetClip(name, out currentClip))
		{
			currentClip.Play();
		}
		else
		{
			currentClip = null;
		}
	}

	/// <summary>
	/// Returns the first matching route; later routes with the same id are ignored.
	/// </summary>
	private bool TryGetFromRoute(int fromWorldId, out Route route)
	{
		for (int i = 0; i < routes.Length; i++)
		{
			Route iRoute = routes[i];

			if (iRoute.FromWorldId == fromWorldId)
			{
				route = iRoute;
				return true;
			}
		}

		route = new Route();
		return false;
	}

	private bool TryGetToRoute(int toWorldId, out Route route)
	{
		for (int i = 0; i < routes.Length; i++)
		{
			Route iRoute = routes[i];

            if (iRoute.ToWorldId == toWorldId)
            {
                route = iRoute;
				return true;
            }
        }

		route = new Route();
		return false;
	}
	
	private bool TryGetClip(string name, out Clip clip)
	{
		for (int i = 0; i < clips.Length; i++)
		{
			Clip iClip = clips[i];
			
			// string.Equals is ordinal and case-sensitive, so "idle" would not match "Idle".
			if (iClip.Name.Equals(name))
			{
				clip = iClip;
				return true;
			}
		}

		clip = new Clip();
		return false;
	}

    private void OnRouteCompleted()
    {
        // Back to idle animation
        PlayClip("Idle");

		if (MonoSingleton<UIAudioController>.Instance != null)
		{
			MonoSingleton<UIAudioController>.Instance.StopSfx();
		}

        // Clear delegate
        currentRoute.onComplete -= OnRouteCompleted;

        // Forcefully clear route
        currentRoute = null;
	}

	/// <summary>
	/// Draws every route's spline while the boat is selected in the editor.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		for (int i = 0; i < routes.Length; i++)
		{
			routes[i].DrawGizmos();
		}
	}
}

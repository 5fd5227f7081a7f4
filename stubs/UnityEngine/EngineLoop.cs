// Stand-in for Unity's player loop: the one public entry that the host and the tests use to run
// frames, with the message order, coroutines and end-of-frame destruction that the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs frames: Start for new components, Update, coroutines, LateUpdate, then destruction.
	/// </summary>
	public static class EngineLoop
	{
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();

		internal static List<GameObject> Objects { get { return objects.FindAll(go => !go.destroyed); } }

		/// <summary>
		/// Runs count frames of deltaTime seconds each.
		/// </summary>
		public static void Run(int count, float deltaTime)
		{
			for (int i = 0; i < count; i++) Frame(deltaTime);
		}

		/// <summary>
		/// Runs frames until the condition holds or maxFrames have run; true when it holds.
		/// </summary>
		public static bool RunUntil(Func<bool> condition, float deltaTime, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !condition(); i++) Frame(deltaTime);
			return condition();
		}

		/// <summary>
		/// Tells every live script that the application pauses or resumes, as the device would.
		/// </summary>
		public static void SendApplicationPause(bool paused)
		{
			foreach (Behaviour b in LiveBehaviours()) Messages.Send(b, "OnApplicationPause", paused);
		}

		public static void SendApplicationQuit()
		{
			foreach (Behaviour b in LiveBehaviours()) Messages.Send(b, "OnApplicationQuit");
		}

		/// <summary>
		/// Destroys every object at once, the kept ones too: a clean scene for the next test.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			SceneManagement.SceneManager.ClearPending();
			Input.Reset();
		}

		private static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			SceneManagement.SceneManager.ProcessPending();
			foreach (Behaviour b in LiveBehaviours())
			{
				if (b.started || !b.live) continue;
				b.started = true;
				Messages.Send(b, "Start");
			}
			foreach (Behaviour b in LiveBehaviours()) if (b.started && b.live) Messages.Send(b, "Update");
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb) foreach (Coroutine co in mb.coroutines.ToArray()) co.Step();
			foreach (Behaviour b in LiveBehaviours()) if (b.started && b.live) Messages.Send(b, "LateUpdate");
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				if (destroyQueue[i].time > Time.time) continue;
				Object obj = destroyQueue[i].obj;
				destroyQueue.RemoveAt(i--);
				DestroyNow(obj);
			}
			objects.RemoveAll(go => go.destroyed);
			Input.EndFrame();
		}

		private static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is Behaviour b && b.live && !b.destroyed) list.Add(b);
			return list;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void MakeAsset(GameObject go)
		{
			foreach (Transform t in Subtree(go.transform)) objects.Remove(t.gameObject);
			go.SetActiveQuietly(true);
		}

		internal static void QueueDestroy(Object obj, float time) { destroyQueue.Add((obj, time)); }

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in Subtree(go.transform))
					foreach (Component c in t.gameObject.components.ToArray())
						if (c is Behaviour b && b.live) Disable(b);
				foreach (Transform child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.transform.Detach();
				go.destroyed = true;
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.live) Disable(b);
			if (c.awoken && !(c is Transform)) Messages.Send(c, "OnDestroy");
			if (c is MonoBehaviour mb) foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
			c.destroyed = true;
		}

		internal static List<GameObject> ActiveSubtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (Transform t in Subtree(root.transform)) if (t.gameObject.activeInHierarchy) list.Add(t.gameObject);
			return list;
		}

		private static List<Transform> Subtree(Transform root)
		{
			List<Transform> list = new List<Transform> { root };
			for (int i = 0; i < list.Count; i++) list.AddRange(list[i].Children);
			return list;
		}

		/// <summary>
		/// After an active flag or a parent changed: the objects that became active wake and enable,
		/// the ones that became inactive disable and lose their coroutines.
		/// </summary>
		internal static void ApplyActivation(GameObject root, List<GameObject> before)
		{
			foreach (Transform t in Subtree(root.transform))
			{
				GameObject go = t.gameObject;
				bool was = before.Contains(go), now = go.activeInHierarchy;
				if (!was && now)
				{
					foreach (Component c in go.components.ToArray()) if (!c.awoken && !c.destroyed) Wake(c);
					foreach (Component c in go.components.ToArray()) if (c is Behaviour b && b.enabled && !b.live && !b.destroyed && go.activeInHierarchy) Enable(b);
				}
				else if (was && !now)
				{
					foreach (Component c in go.components.ToArray())
					{
						if (c is Behaviour b && b.live) Disable(b);
						if (c is MonoBehaviour mb) foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
					}
				}
			}
		}

		internal static void Activate(Component c)
		{
			Wake(c);
			if (c is Behaviour b && b.enabled && !b.destroyed && c.gameObject.activeInHierarchy) Enable(b);
		}

		private static void Wake(Component c)
		{
			c.awoken = true;
			Messages.Send(c, "Awake");
		}

		internal static void Enable(Behaviour b)
		{
			b.live = true;
			Messages.Send(b, "OnEnable");
		}

		internal static void Disable(Behaviour b)
		{
			b.live = false;
			Messages.Send(b, "OnDisable");
		}
	}

	/// <summary>
	/// Frame time, advanced by the frame driver.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1F;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			// Any step passes through uncapped here; Unity limits deltaTime by
			// Time.maximumDeltaTime.
			deltaTime = dt * timeScale;
			unscaledDeltaTime = dt;
			time += deltaTime;
			// Moves only by each frame's step, so it stands still between Run calls; Unity's
			// realtimeSinceStartup follows the real clock.
			realtimeSinceStartup += dt;
		}
	}

	public class YieldInstruction
	{
		internal virtual bool KeepWaiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		private readonly float seconds;
		private float until = -1;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }

		internal override bool KeepWaiting
		{
			get
			{
				if (until < 0) until = Time.time + seconds;
				return Time.time < until;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
		/// <summary>
		/// Reads only 0.9 or 1 here; Unity's progress climbs from 0 while the load runs.
		/// </summary>
		public float progress { get { return isDone ? 1F : 0.9F; } }
		internal override bool KeepWaiting { get { return !isDone; } }
	}

	/// <summary>
	/// A running coroutine: a stack of nested enumerators and what the top one waits for.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour owner;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private object waitingFor;
		private int steppedFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
			MethodName = Messages.RoutineName(routine);
		}

		internal bool Done { get; private set; }
		internal string MethodName { get; }
		internal override bool KeepWaiting { get { return !Done; } }
		internal bool Runs(IEnumerator routine) { return stack.Count > 0 && stack.ToArray()[stack.Count - 1] == routine; }

		internal void Stop()
		{
			Done = true;
			stack.Clear();
			owner.coroutines.Remove(this);
		}

		internal void Step()
		{
			if (Done || steppedFrame == Time.frameCount) return;
			steppedFrame = Time.frameCount;
			if (waitingFor is YieldInstruction wait && wait.KeepWaiting) return;
			waitingFor = null;
			while (stack.Count > 0 && !Done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (Done) return;
				if (!moved)
				{
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				if (current is YieldInstruction instruction && instruction.KeepWaiting)
				{
					waitingFor = instruction;
					return;
				}
				if (current is YieldInstruction) continue;
				return;
			}
			if (stack.Count == 0 && !Done) Stop();
		}
	}

}

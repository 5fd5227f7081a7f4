/*
 * Groups spawned objects under child layer transforms, each created the first time its id is
 * requested. It also sends play state and time scale to every IPausable component found under this
 * object. Clear destroys the layer objects and forgets them, so the next GetTransform call for an
 * id builds a new layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectLoader : MonoBehaviour
{
		protected Dictionary<int,Transform> layerTransforms = new Dictionary<int, Transform>(8);


		[HideInInspector]
		[SerializeField]
		private EPlayState _playState = EPlayState.Stop;
		protected EPlayState PlayState {get{ return _playState;}}

		[SerializeField]
		[HideInInspector]
		private float _timeScale = 1f;
		protected float TimeScale {get{ return _timeScale;}}

		protected Transform GetTransform(int layerId)
		{
				Transform transform = null;
				if(!layerTransforms.TryGetValue(layerId, out transform))
				{
						GameObject layerObject = new GameObject("Layer #" + layerId);

						transform = layerObject.transform;
						transform.parent = base.transform;
						transform.localPosition = Vector3.zero;
						transform.localRotation = Quaternion.identity;

						layerTransforms.Add(layerId, transform);
				}

				return transform;
		}

		public virtual void SetPlayState(EPlayState state)
		{
				_playState = state;

				// The search runs on every call, so pausables spawned after earlier calls are
				// reached too; by default inactive children are left out.
				Component[] pausables = base.transform.GetComponentsInChildren(typeof(IPausable));
				for(int i=0,iMax = pausables.Length;i<iMax;++i)
				{
						((IPausable)pausables[i]).SetPlayState(state, ELocked.None);
				}

		}

		public void SetTimeScale(float value)
		{
				_timeScale = value;

				Component[] pausables = base.transform.GetComponentsInChildren(typeof(IPausable));
				for(int i=0,iMax = pausables.Length;i<iMax;++i)
				{
						((IPausable)pausables[i]).SetTimeScale(value);
				}

		}

		private void DestroyChildren(Transform parent)
		{
				for(int i=parent.childCount - 1;i>=0;--i)
				{
						Destroy(parent.GetChild(i).gameObject);
				}
		}

		public virtual void Clear()
		{
				foreach(Transform layerTransform in layerTransforms.Values)
				{
						// Layer objects destroyed elsewhere compare equal to null under Unity's
						// object equality and are skipped.
						if(layerTransform != null)
						{
								Destroy(layerTransform.gameObject);
						}
				}

				layerTransforms.Clear();
		}
}

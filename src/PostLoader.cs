using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PostLoader : MonoSingleton<PostLoader>
{
		public bool IsEditor
		{
				get;
				set;
		}

		private List<PostLoadObject> objs = new List<PostLoadObject>(8);

		/// <summary>
		/// Starts every registered setup at once, then waits until each reports done; objects added
		/// during the wait are started and awaited too, because Count is read each pass.
		/// </summary>
		public IEnumerator Setup()
		{
				for(int i = 0;i<objs.Count;++i)
				{
						StartCoroutine(objs[i].Setup());
				}
				int started = objs.Count;

				for(int i = 0;i<objs.Count;++i)
				{
						if(i >= started)
						{
								StartCoroutine(objs[i].Setup());
						}
						while(objs[i].IsLoading)
						{
								yield return null;
						}
				}
				// Registrations are one-shot: the list is emptied after a full setup pass.
				objs.Clear();
				objs.TrimExcess();

				yield return null;
		}

		public void Add(PostLoadObject obj)
		{
				objs.Add(obj);
		}
}

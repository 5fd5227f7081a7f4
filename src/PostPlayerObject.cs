/*
 * Builds a player character from stored choices. The parameterless Setup reads this player's unit,
 * outfit and weapon ids and passes them on. The three-id Setup adds a UnitController, registers it
 * with the game if a game exists, and waits for the unit to set up. It then loads the outfit asset
 * asynchronously and applies it to the skeleton, resets the animator and reattaches sprites.
 * _isLoading stays true throughout and is cleared only at the end.
 */
using Prime31;
using System;
using System.Collections;
using UnityEngine;

public class PostPlayerObject : PostLoadObject
{
	public int PlayerId
	{
		get
		{
			return this._playerId;
		}
	}

	public int DefaultUnitId
	{
		get
		{
			return this._defaultUnitId;
		}
	}

	public override IEnumerator Setup()
	{
		this._isLoading = true;
		int unitId = Prefs.GetPlayerModel(this._playerId, this._defaultUnitId);
		int outfitId = Prefs.GetPlayerEquipment(this._playerId, EEquipmentType.Outfit);
		int weaponId = Prefs.GetPlayerEquipment(this._playerId, EEquipmentType.Weapon);
		yield return base.StartCoroutine(this.Setup(unitId, outfitId, weaponId));
	}

	public IEnumerator Setup(int unitId, int outfitId, int weaponId)
	{
		this._isLoading = true;
		Data.Unit unit = DataStorage.Units.Get(unitId);
		// The weapon is the only equipment set on the unit; the outfit is applied separately
		// below.
		unit.SetEquipment(new int[]
		{
			weaponId
		});
		UnitController controller = base.gameObject.AddComponent<UnitController>();
		if (MonoSingleton<Game>.Instance != null)
		{
			MonoSingleton<Game>.Instance.AddPlayer(controller);
		}
		yield return base.StartCoroutine(controller.Setup(unit));
		Data.Equipment outfit = DataStorage.Equipment.Get(outfitId);
		yield return base.StartCoroutine(this.DoSetOutfit(controller, outfit));
		controller.Animator.DoReset();
		SpineSpriteAttacher attacher = controller.GetComponentInChildren<SpineSpriteAttacher>();
		attacher.Attach();
		this._isLoading = false;
	}

	private IEnumerator DoSetOutfit(UnitController controller, Data.Equipment equipment)
	{
		Data.Asset asset = DataStorage.Assets.Get(equipment.AssetId);
		AsyncAssetRequest request = AssetLoader.GetAsync(asset);
		while (!request.IsDone())
		{
			yield return null;
		}
		SkeletonAnimation skeleton = controller.GetComponentInChildren<SkeletonAnimation>();
		EIOutfit outfit = (request.Object as GameObject).GetComponent<EIOutfit>();
		outfit.Setup(skeleton);
		// Any previous outfit prefab, including one assigned in the inspector, is unloaded before
		// the new one takes its place.
		if (this.outfitPrefab != null)
		{
			AssetLoader.Unload(this.outfitPrefab);
		}
		this.outfitPrefab = (request.Object as GameObject);
		skeleton.GetComponent<SpineSpriteAttacher>().Attach();
		yield return null;
	}

	[Header("Values")]
	[SerializeField]
	private int _playerId;

	[SerializeField]
	[Header("Initial Outfit Prefab")]
	private GameObject outfitPrefab;

	[SerializeField]
	private int _defaultUnitId = -1;
}

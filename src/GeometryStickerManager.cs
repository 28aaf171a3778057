/*
 * Spawns stickers from a prefab array indexed by sticker id. It can also snapshot every sticker
 * attached to a surface into StickerData records, then recreate those stickers later under
 * transforms found by name. SerializeStickers must run before DeserializeStickers has anything to
 * rebuild.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GeometryStickerManager : MonoBehaviour
{
	/// <summary>
	/// The order must match GeometryStickerId, because ids are cast to array indexes.
	/// </summary>
	public GameObject[] geometryStickerPrefabs;

	/// <summary>
	/// Only the first manager is stored here; later ones log an error but are not removed.
	/// </summary>
	public static GeometryStickerManager instance;

	public GeometrySticker.GeometryStickerId currentSticker = GeometrySticker.GeometryStickerId.TwigArm1;

	/// <summary>
	/// Starts empty, so DeserializeStickers does nothing until a snapshot has been taken.
	/// </summary>
	private GeometryStickerManager.StickerData[] stickerDatas = new GeometryStickerManager.StickerData[0];

	[Serializable]
	public class StickerData
	{
		public GeometrySticker.GeometryStickerId id;

		public string parentName;

		public Vector3 pos;

		public Quaternion rot = Quaternion.identity;

		/// <summary>
		/// Filled from lossyScale, so it holds the sticker's world scale, not its local scale.
		/// </summary>
		public Vector3 scale = Vector3.one;
	}

	private void Awake()
	{
		if (GeometryStickerManager.instance == null)
		{
			GeometryStickerManager.instance = this;
		}
		else
		{
			Debug.LogError("There's already a geometrystickerManager.");
		}
	}

	 

	public void EnableUIComponents(bool enable)
	{
		// Both components must be on this same object, or GetComponent returns null and this
		// throws.
		base.GetComponent<DragRecognizer>().enabled = enable;
		base.GetComponent<ScreenRaycaster>().enabled = enable;
	}

	public GameObject AddSticker()
	{
		int stickerIndex = (int)this.currentSticker;
		GameObject sticker = UnityEngine.Object.Instantiate<GameObject>(this.geometryStickerPrefabs[stickerIndex]);
		sticker.GetComponent<GeometrySticker>().id = (GeometrySticker.GeometryStickerId)stickerIndex;
		return sticker;
	}

	public void SerializeStickers(Transform stickerRoot)
	{
		List<GeometryStickerManager.StickerData> savedStickers = new List<GeometryStickerManager.StickerData>();
		foreach (GeometrySticker geometrySticker in stickerRoot.GetComponentsInChildren<GeometrySticker>(true))
		{
			// Only stickers with a parent are saved. Floating stickers are unparented, so only
			// those stuck to a surface are kept.
			if (geometrySticker.transform.parent)
			{
				savedStickers.Add(new GeometryStickerManager.StickerData
				{
					id = geometrySticker.id,
					parentName = geometrySticker.transform.parent.name,
					rot = geometrySticker.transform.rotation,
					pos = geometrySticker.transform.position,
					scale = geometrySticker.transform.lossyScale
				});
			}
		}
		// Replaces the previous snapshot completely instead of adding to it.
		this.stickerDatas = savedStickers.ToArray();
		Debug.Log("Sticker count is now: " + this.stickerDatas.Length);
	}

	public void DeserializeStickers(Transform attachmentRoot)
	{
		foreach (GeometryStickerManager.StickerData stickerData in this.stickerDatas)
		{
			GameObject sticker = UnityEngine.Object.Instantiate<GameObject>(this.geometryStickerPrefabs[(int)stickerData.id]);
			sticker.GetComponent<GeometrySticker>().id = stickerData.id;
			sticker.transform.rotation = stickerData.rot;
			sticker.transform.position = stickerData.pos;
			// Applied while the sticker has no parent, so the saved world scale becomes its world
			// scale. Setting the parent afterwards keeps that world pose.
			sticker.transform.localScale = stickerData.scale;
			sticker.transform.parent = FingerPainting.SearchHierarchyForBone(attachmentRoot, stickerData.parentName);
		}
	}
}

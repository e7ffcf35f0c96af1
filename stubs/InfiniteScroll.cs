// Stand-in for the uGUI InfiniteScroll asset: InfiniteScroll, IInfiniteScrollSetup and the asset's
// sample Item. A small working replacement: on Start it lays out copies of its item along its
// direction, ItemScale apart, calls OnPostSetupItems on the IInfiniteScrollSetup components beside it,
// then onUpdateItem(index, item) for each item shown. When its transform (the scrolled content) moves
// by whole items, it moves the items that left the view to the other end and calls onUpdateItem
// with their new indices.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Implemented by the components that fill the items of an InfiniteScroll.</summary>
public interface IInfiniteScrollSetup
{
	/// <summary>Called once the items are made.</summary>
	void OnPostSetupItems();

	/// <summary>Called (through onUpdateItem, when subscribed) when an item shows the row itemCount.</summary>
	void OnUpdateItem(int itemCount, GameObject obj);
}

/// <summary>A scroll list that reuses a few copies of one item for any number of rows.</summary>
public class InfiniteScroll : UIBehaviour
{
	public enum Direction
	{
		Vertical,
		Horizontal,
	}

	/// <summary>Raised with (row index, item) when an item shows a row.</summary>
	[System.Serializable]
	public class OnItemPositionChange : UnityEvent<int, GameObject>
	{
	}

	/// <summary>The item to copy (kept inactive); its size along the direction is ItemScale.</summary>
	public RectTransform itemBase;

	/// <summary>How many copies are made.</summary>
	[Range(0, 30)]
	public int instantiateItemCount = 9;

	public Direction direction = Direction.Vertical;

	public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

	[System.NonSerialized] private List<RectTransform> items;
	[System.NonSerialized] private int firstIndex = 0;

	/// <summary>Size of one item along the direction (from itemBase's sizeDelta), 0 without an item.</summary>
	public float ItemScale
	{
		get
		{
			if (itemBase == null) return 0f;
			return direction == Direction.Vertical ? itemBase.sizeDelta.y : itemBase.sizeDelta.x;
		}
	}

	void Start()
	{
		List<IInfiniteScrollSetup> controllers = new List<IInfiniteScrollSetup>();
		foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>(true))
		{
			// Only the components on this object, as GetComponents would give.
			if (behaviour.gameObject == gameObject && behaviour is IInfiniteScrollSetup setup) controllers.Add(setup);
		}

		itemBase.gameObject.SetActive(false);
		items = new List<RectTransform>();
		firstIndex = 0;
		for (int i = 0; i < instantiateItemCount; i++)
		{
			RectTransform item = Instantiate(itemBase, transform);
			Place(item, i);
			item.gameObject.SetActive(true);
			items.Add(item);
		}

		foreach (IInfiniteScrollSetup setup in controllers)
		{
			setup.OnPostSetupItems();
		}

		for (int i = 0; i < items.Count; i++)
		{
			onUpdateItem.Invoke(i, items[i].gameObject);
		}
	}

	void Update()
	{
		if (items == null || items.Count == 0) return;
		float scale = ItemScale;
		if (scale <= 0f) return;

		// How many whole items the content has moved past: up for a vertical list, left for a
		// horizontal one.
		Vector3 pos = transform.localPosition;
		float scrolled = direction == Direction.Vertical ? pos.y : -pos.x;
		int first = (int)System.Math.Floor(scrolled / scale);
		if (first == firstIndex) return;

		int count = items.Count;
		if (System.Math.Abs(first - firstIndex) >= count)
		{
			// Jumped past every item: all of them show new rows.
			firstIndex = first;
			for (int i = 0; i < count; i++)
			{
				Place(items[i], first + i);
				onUpdateItem.Invoke(first + i, items[i].gameObject);
			}
			return;
		}

		while (firstIndex < first)
		{
			// The top item goes to the bottom.
			RectTransform item = items[0];
			items.RemoveAt(0);
			items.Add(item);
			int index = firstIndex + count;
			firstIndex++;
			Place(item, index);
			onUpdateItem.Invoke(index, item.gameObject);
		}
		while (firstIndex > first)
		{
			// The bottom item goes to the top.
			RectTransform item = items[count - 1];
			items.RemoveAt(count - 1);
			items.Insert(0, item);
			firstIndex--;
			Place(item, firstIndex);
			onUpdateItem.Invoke(firstIndex, item.gameObject);
		}
	}

	private void Place(RectTransform _item, int _index)
	{
		float offset = ItemScale * _index;
		_item.localPosition = direction == Direction.Vertical ? new Vector3(0f, -offset, 0f) : new Vector3(offset, 0f, 0f);
	}
}

/// <summary>The asset's sample item: shows its row number in a Text below it, if it has one.</summary>
public class Item : MonoBehaviour
{
	public void UpdateItem(int count)
	{
		Text text = GetComponentInChildren<Text>();
		if (text != null)
		{
			text.text = count.ToString();
		}
	}
}

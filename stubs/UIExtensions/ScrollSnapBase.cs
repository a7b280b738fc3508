// Stand-in for the UI Extensions scroll snap base: real paging over the active children of the content (a child named "Content", else this transform).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
	public abstract class ScrollSnapBase : MonoBehaviour
	{
		[Serializable]
		public class SelectionPageChangedEvent : UnityEvent<int> { }

		/// <summary>The page shown at Start.</summary>
		public int StartingScreen;

		/// <summary>Raised with the new page whenever the current page changes to another page.</summary>
		public SelectionPageChangedEvent OnSelectionPageChangedEvent = new SelectionPageChangedEvent();

		// -1 while there is no page.
		private int _currentPage = -1;

		private Transform Content
		{
			get
			{
				Transform content = transform.Find("Content");
				return content != null ? content : transform;
			}
		}

		private List<GameObject> Pages()
		{
			List<GameObject> pages = new List<GameObject>();
			Transform content = Content;
			for (int i = 0; i < content.childCount; i++)
			{
				GameObject child = content.GetChild(i).gameObject;
				if (child.activeSelf)
				{
					pages.Add(child);
				}
			}
			return pages;
		}

		protected virtual void Start()
		{
			if (Pages().Count > 0)
			{
				SetPage(StartingScreen);
			}
		}

		/// <summary>Makes the object the last page; it moves to no page and raises no event, only paging does.</summary>
		public void AddChild(GameObject child)
		{
			child.transform.SetParent(Content, false);
		}

		/// <summary>Detaches every page and hands them back; there is no current page after.</summary>
		public void RemoveAllChildren(out GameObject[] children)
		{
			Transform content = Content;
			children = new GameObject[content.childCount];
			for (int i = 0; i < children.Length; i++)
			{
				children[i] = content.GetChild(i).gameObject;
			}
			foreach (GameObject child in children)
			{
				child.transform.SetParent(null, false);
			}
			_currentPage = -1;
		}

		public void centerPage(int page)
		{
			SetPage(page);
		}

		public void NextScreen()
		{
			SetPage(_currentPage + 1);
		}

		public void PreviousScreen()
		{
			SetPage(_currentPage - 1);
		}

		/// <summary>The current page's object, null when there is no page.</summary>
		public GameObject GetChildrenSelected()
		{
			List<GameObject> pages = Pages();
			if (pages.Count == 0)
			{
				return null;
			}
			return pages[Math.Clamp(_currentPage, 0, pages.Count - 1)];
		}

		// Clamps to the pages there are; raises the event only when the page changes.
		private void SetPage(int page)
		{
			int count = Pages().Count;
			if (count == 0)
			{
				_currentPage = -1;
				return;
			}
			page = Math.Clamp(page, 0, count - 1);
			if (page == _currentPage)
			{
				return;
			}
			_currentPage = page;
			OnSelectionPageChangedEvent.Invoke(page);
		}
	}
}

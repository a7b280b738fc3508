/*
 * Slides the stripes object between four marker positions, one step at a time, with an eased
 * coroutine. Start snaps the stripes to marker 0 without changing _actualPosition. moveRight and
 * moveLeft stop any running move before starting a new one toward the new marker.
 */
using System.Collections;
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	public class GarageBackground : MonoBehaviour
	{
		[SerializeField]

		private GameObject _franjas;

		[SerializeField]

		private int _actualPosition;

		[SerializeField]

		private GameObject[] _positions = new GameObject[4];

		private Vector3 _positionToMove = Vector3.zero;

		private Coroutine _move;

		private void Start()
		{
			_franjas.transform.position = _positions[0].transform.position;
		}

		private void Update()
		{
		}

		public void moveRight()
		{
			// The upper bound 3 matches the four markers.
			if (_actualPosition < 3)
			{
				_actualPosition++;
				// Stopping the previous move keeps two coroutines from pulling toward different
				// markers.
				if (_move != null) StopCoroutine(_move);
				_positionToMove = _positions[_actualPosition].transform.position;
				_move = StartCoroutine(moveTo());
			}
		}

		public void moveLeft()
		{
			if (_actualPosition > 0)
			{
				_actualPosition--;
				if (_move != null) StopCoroutine(_move);
				_positionToMove = _positions[_actualPosition].transform.position;
				_move = StartCoroutine(moveTo());
			}
		}

		/// <summary>
		/// From either end, steps one marker inward; at markers 1 and 2 nothing happens.
		/// </summary>
		public void BackFromStore()
		{
			switch (_actualPosition)
			{
			case 0:
				moveRight();
				break;
			case 3:
				moveLeft();
				break;
			}
		}

		/// <summary>
		/// Each frame closes a deltaTime times 2 fraction of the remaining gap, so the motion slows
		/// as it nears the marker. It stops within 0.1 units, not exactly on the marker.
		/// </summary>
		private IEnumerator moveTo()
		{
			while (Vector3.Distance(_franjas.transform.position, _positionToMove) > 0.1f)
			{
				_franjas.transform.position = Vector3.Lerp(_franjas.transform.position, _positionToMove, Time.deltaTime * 2f);
				yield return null;
			}
		}
	}
}

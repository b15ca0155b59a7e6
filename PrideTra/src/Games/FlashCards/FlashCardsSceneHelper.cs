/*
 * Holds a serialized scene object reference; the class declares no behaviour of its own.
 */
using UnityEngine;

namespace PrideTra.Games.FlashCards
{
	public class FlashCardsSceneHelper : MonoBehaviour
	{
		[SerializeField] private GameObject _editorSceneGame;
	}
}

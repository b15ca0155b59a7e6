/*
 * Abstract base for components that manage a serialized list of TheaterBoard objects; it offers
 * one helper that hides every board in the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra.Games.Theater
{
    public abstract class BoardController : MonoBehaviour
    {
        #region Protected Methods
        protected void HideBoards(bool force = false)
        {
            for (int i = 0; i < _boards.Count; i++)
            {
                // The force flag is passed unchanged to each board's Hide.
                _boards[i].Hide(force);
            }
        }
        #endregion

        #region Fields
        [SerializeField]
        protected List<TheaterBoard> _boards;
        #endregion
    }
}

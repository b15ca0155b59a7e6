/*
 * Gives every floor one shared activation path. Activate stores the bear, its start spot and the
 * floor level, then calls the subclass's OnActivated, so subclasses can read these properties from
 * there on.
 */
using UnityEngine;

namespace PrideTra.Games.Platformer
{
    public abstract class BaseFloor : MonoBehaviour
    {
        #region Properties

        protected Bear Bear { get; private set; }
        protected Transform StartSpot { get; private set; }
        protected int FloorLevel { get; private set; }

        #endregion


        #region Public API

        /// <summary>
        /// Before Activate runs, these properties hold null and zero, so subclasses must not use
        /// them earlier.
        /// </summary>
        public void Activate(Bear bear, Transform startSpot, int floorLevel)
        {
            Bear = bear;
            StartSpot = startSpot;
            FloorLevel = floorLevel;

            OnActivated();
        }

        #endregion


        #region Abstract Methods

        protected abstract void OnActivated();

        #endregion

    }
}

/*
 * Shows the current game's icon in this message box when it starts, but only if current game data
 * has been set.
 */
using PrideTra.Games;
using UnityEngine;
using UnityEngine.UI;

namespace PrideTra.UI {
    public class GameMessageBoxVisual : MessageBoxVisual {

        [SerializeField]
        private Image gameIconImage;

        private void Start()
        {
            if(ElviTraMaster.CurrentGameData != null)
                gameIconImage.sprite = ElviTraMaster.CurrentGameData.Icon;
        }

    }
}

/*
 * Fills and shows a booklet's game choices. When a booklet is entered, the panel waits for the
 * data provider of each game mapped to the booklet's subject and keeps only games with content for
 * the current theme. It then assigns those games to the serialized buttons in order and selects
 * the first. Leaving the subject state deselects every button and hides the panel. Listeners are
 * added in Awake and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra
{
    public class GameSelectionUI : MonoBehaviour
    {
        [SerializeField] private List<GameButton> _gameButtons = null;

        private void Awake()
        {
            // The panel starts hidden; the message listeners added next still reach it while it is
            // inactive.
            gameObject.SetActive(false);

            Messages.MessageSystem.AddListener<Messages.BookletEnteredMessage>(OnBookletEntered);
            Messages.MessageSystem.AddListener<Messages.SubjectStateExitMessage>(GoingBackToSubjects);
        }

        private void OnDestroy()
        {
            Messages.MessageSystem.RemoveListener<Messages.BookletEnteredMessage>(OnBookletEntered);
            Messages.MessageSystem.RemoveListener<Messages.SubjectStateExitMessage>(GoingBackToSubjects);
        }

        private void OnBookletEntered(Messages.BookletEnteredMessage message, object sender)
        {
            // The object is activated before StartCoroutine, because Unity cannot start a
            // coroutine on an inactive GameObject.
            gameObject.SetActive(true);

            // Expects the sender to be the Booklet that was entered; its Subject selects the
            // games.
            var booklet = sender as Booklet;

            StartCoroutine(DoLoadGameData(booklet.Subject));
        }

        private void GoingBackToSubjects(Messages.SubjectStateExitMessage message, object sender)
        {
            Hide();
        }

        private IEnumerator DoLoadGameData(SubjectName subject)
        {
            var games = SubjectGameMapping.GetGames(subject);

            // wait for game data to load
            var gameData = new List<GameData>();
            // Providers are awaited one after another, and a game is kept only once its provider
            // has loaded and has content for the theme.
            foreach (var data in games)
            {
                var provider = ProviderLocator.Get(data.Name);
                while (!provider.IsDataLoaded)
                {
                    yield return null;
                }

                if (provider.HasContentForTheme(ElviTraSettings.Theme))
                {
                    gameData.Add(data);
                }
            }

            // Games fill buttons in order and leftover buttons are hidden; for example, 3 games
            // and 5 buttons show buttons 0 to 2 and hide 3 and 4, while games beyond the button
            // count get no button.
            for (var i = 0; i < _gameButtons.Count; ++i)
            {
                if (i < gameData.Count)
                {
                    _gameButtons[i].Show(true);
                    _gameButtons[i].Initialize(gameData[i]);

                    if (i == 0)
                    {
                        _gameButtons[i].Select();
                    }
                }
                else
                {
                    _gameButtons[i].Show(false);
                }
            }

            Show();
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Buttons are deselected before hiding so no selection remains the next time the panel
        /// opens.
        /// </summary>
        private void Hide()
        {
            foreach (var button in _gameButtons)
            {
                button.DeSelect();
            }

            gameObject.SetActive(false);
        }
    }
}

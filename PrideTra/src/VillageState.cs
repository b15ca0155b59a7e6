using PrideTra.Helpers;
using UnityEngine;
using PrideTra.Messages;
using System.Collections;
using PrideTra.Audio;

namespace PrideTra
{
    /// <summary>
    /// The village state is a super state for all states that happen within in the Village
    /// Also acts as a hub for messages between states within the village
    /// </summary>
    public sealed class VillageState : AbstractElviTraState<HUBMachine>
    {
        public override ElviTraStateName StateName { get { return ElviTraStateName.Village; } }

        VillageMachine _villageMachine;

        protected override void OnEnter()
        {
            CoroutineRunner.StartSceneRoutine(DoFindVillageMachine());
        }

        IEnumerator DoFindVillageMachine()
        {
            // Polls once per frame because the village scene's machine may not exist yet on entry;
            // this waits indefinitely if it never appears.
            while (_villageMachine == null)
            {
                _villageMachine = Object.FindObjectOfType<VillageMachine>();
                yield return null;
            }

            // Object found, let it know it can position
            MessageSystem.BroadCastToOthers(new VillageMachineFoundMessage(),this);

            // The listener is added only after the machine is found, so a back-to-themes message
            // cannot reach a null machine.
            _villageMachine.GoToState(ElviTraStateName.VillageStart);

            MessageSystem.AddListener<GoBackToThemesMessage>(OnBackToThemes);
        }

        void OnBackToThemes(GoBackToThemesMessage message, object sender)
        {
            // The village machine is sent to None first so its current state exits and removes its
            // listeners before theme selection takes over.
            _villageMachine.GoToState(ElviTraStateName.None);
            // Let the actual theme selection machine know
            GoToState(ElviTraStateName.ThemeSelection);
        }


        protected override void OnExit()
        {
            MessageSystem.RemoveListener<GoBackToThemesMessage>(OnBackToThemes);
        }
    }
}

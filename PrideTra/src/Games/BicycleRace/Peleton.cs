/*
 * Moves the pack of riders through each exercise. On ExerciseStartedMessage it shuffles the
 * riders, gives one rider to each answer with a matching column, and sends the rest off screen.
 * Validation compares each rider's CorrectOrder with its column; a wrong order plays a crash
 * through a Collision prefab, whose messages later bring the riders back. After the final arch it
 * plays a randomised sprint and names the last rider in the list the winner.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PrideTra.Messages;

namespace PrideTra.Games.BicycleRace {
	public sealed class Peleton : MonoBehaviour {
		[SerializeField] private Collision _crashPrefab;

		/// <summary>
		/// Entry i is the rider in column i for the riders in play; column swaps and RestoreRiders
		/// keep it that way.
		/// </summary>
		private List<Rider> _riders;
		private PeletonColumnHandler _columnHandler;
		private Collision _currentCrash;

		private void Awake() {
			_riders = FindObjectsOfType<Rider>().ToList();
			_columnHandler = FindObjectOfType<PeletonColumnHandler>();

			MessageSystem.AddListener<ExerciseStartedMessage>(OnExerciseStarted);
			MessageSystem.AddListener<ValidateButtonClickedMessage>(OnValidateClicked);
			MessageSystem.AddListener<RiderColumnChangedMessage>(OnRiderColumnChanged);
			MessageSystem.AddListener<RidersBackInActionMessage>(OnRidersBackInAction);
			MessageSystem.AddListener<CollisionCompleteMessage>(OnCollisionComplete);
			MessageSystem.AddListener<FinalArchPassedMessage>(OnFinalArchPassedMessage);
		}

		private void OnDestroy() {
			MessageSystem.RemoveListener<ExerciseStartedMessage>(OnExerciseStarted);
			MessageSystem.RemoveListener<ValidateButtonClickedMessage>(OnValidateClicked);
			MessageSystem.RemoveListener<RiderColumnChangedMessage>(OnRiderColumnChanged);
			MessageSystem.RemoveListener<RidersBackInActionMessage>(OnRidersBackInAction);
			MessageSystem.RemoveListener<CollisionCompleteMessage>(OnCollisionComplete);
			MessageSystem.RemoveListener<FinalArchPassedMessage>(OnFinalArchPassedMessage);
		}

		private void OnExerciseStarted(ExerciseStartedMessage message, object sender) {
			//reset columns:
			_columnHandler.ColumnCount = message.Exercise.Answers.Count;

			//show answers:
			_riders = _riders.OrderBy(rnd => Random.value).ToList();
			// Answers arrive already shuffled, so rider i gets answer i and column i. Riders
			// beyond the answer count sit out the round.
			for(var i = 0; i < _riders.Count; i++) {
				var rider = _riders[i];
				if(i < _columnHandler.ColumnCount) {
					rider.SetAnswer(message.Exercise.Answers[i]);
					rider.SetColumn(i);
					rider.IsDragable = true;
				} else {
					rider.SetAnswer(null);
					rider.GoOffscreen();
				}
			}
		}

		private void OnValidateClicked(ValidateButtonClickedMessage message, object sender) {
			var isExerciseValid = true;
			for(var i = 0; i < _columnHandler.ColumnCount; i++) {
				// Passes only if the rider in every column has a CorrectOrder equal to that
				// column, for example columns 0,1,2 holding CorrectOrder 0,1,2.
				if(_riders[i].CorrectOrder != i) {
					isExerciseValid = false;
					break;
				}
			}
			// Dragging is locked for both outcomes; after a crash, OnRidersBackInAction turns it
			// back on.
			foreach(var rider in _riders) {
				rider.IsDragable = false;
			}
			if(isExerciseValid) {
				MessageSystem.BroadCastToOthers<CorrectAnswerGivenMessage>(new CorrectAnswerGivenMessage(), this);
			} else {
				MessageSystem.BroadCastToAll<WrongAnswerGivenMessage>(new WrongAnswerGivenMessage(), this);
				StartCoroutine(CollideRiders());
			}
		}

		private IEnumerator CollideRiders() {
			// GetRange copies the first ColumnCount entries, which are the riders in play.
			var activeRiders = _riders.GetRange(0, _columnHandler.ColumnCount);
			// ColumnCount / 2 is integer division before CeilToInt, so five answers give column 2
			// and four answers also give 2.
			var column = Mathf.CeilToInt(_columnHandler.ColumnCount / 2);

			//Move em towards the middle.
			foreach(var rider in activeRiders) {
				rider.CrashTo(column);
			}

			//wait for collision:
			var riderDistance = 0f;
			var minCollisionDistance = 1.5f;
			// Checks once per frame until the active riders' x positions span 1.5 units or less.
			// For example, riders at x -0.5 and 0.9 span 1.4, which ends the wait.
			do {
				yield return null;
				var minX = float.MaxValue;
				var maxX = float.MinValue;
				foreach(var rider in activeRiders) {
					if(rider.transform.position.x < minX) minX = rider.transform.position.x;
					if(rider.transform.position.x > maxX) maxX = rider.transform.position.x;
				}
				riderDistance = maxX - minX;
			} while(riderDistance > minCollisionDistance);

			//Hide the riders 
			foreach(var rider in activeRiders) {
				// The real riders stay hidden while the crash object shows their visuals.
				rider.gameObject.SetActive(false);
			}

			// A crash still on screen is removed with its game object before the new one starts.
			if(_currentCrash != null) Destroy(_currentCrash.gameObject);
			// The crash is placed at the same column the riders were sent toward, projected from
			// the origin.
			_currentCrash = Instantiate(_crashPrefab, _columnHandler.ProjectColumnPosition(Vector3.zero, column), Quaternion.identity);
			_currentCrash.ShowCorrectRiders(activeRiders);
			MessageSystem.BroadCastToOthers<CollisionStartedMessage>(new CollisionStartedMessage(), this);
		}

		public void OnRidersBackInAction(RidersBackInActionMessage message, object sender) {
			var activeRiders = _riders.GetRange(0, _columnHandler.ColumnCount);
			foreach(var rider in activeRiders) {
				rider.gameObject.SetActive(true);
				rider.BackInAction();
				rider.IsDragable = true;
			}

			RestoreRiders();
		}

		public void OnCollisionComplete(CollisionCompleteMessage message, object sender) {
			// If a new crash starts before this message arrives, CollideRiders removes the old
			// object instead.
			Destroy(_currentCrash.gameObject);
		}

		/// <summary>
		/// activeRiders is copied from _riders, so writing it back leaves the order as it was. The
		/// real effect is sending each active rider again to the column matching its list position.
		/// </summary>
		private void RestoreRiders() {
			var activeRiders = _riders.GetRange(0, _columnHandler.ColumnCount);
			for(var i = 0; i < activeRiders.Count; i++) {
				var rider = activeRiders[i];
				_riders[i] = rider;
				rider.SetColumn(i);
			}
		}

		private void OnRiderColumnChanged(RiderColumnChangedMessage message, object sender) {
			// Swaps the two entries so the list stays in column order, and moves the displaced
			// rider into the vacated column. For example, previous 1 and new 3 puts the rider from
			// index 1 at index 3, and the rider from index 3 at index 1 and in column 1.
			var previousRider = _riders[message.PreviousColumn];
			var newRider	  = _riders[message.NewColumn];
			_riders[message.NewColumn]		= previousRider;
			_riders[message.PreviousColumn] = newRider;
			newRider.SetColumn(message.PreviousColumn);
		}

		private void OnFinalArchPassedMessage(FinalArchPassedMessage message, object sender) {
			StartCoroutine(DoSprint());
		}

		private IEnumerator DoSprint() {
			const float itterationInterval = 0.125f;
			const int itterations = 10;

			TerrainMover.ChangeSpeed(12.5f, 3f);

			// Every rider joins the sprint, so the column count rises from the answer count to the
			// rider count.
			_columnHandler.ColumnCount = _riders.Count;
			foreach(var rider in _riders) rider.StartSprinting();

			// i / 2 is integer division: with five riders, the first four pair up in columns
			// 0,0,1,1 and the last takes column 3 with the losing face. Waits grow by 0.125 s per
			// pass, from 0 to 1.125 s, 5.625 s in all.
			for(var itteration = 0; itteration < itterations; itteration++) {
				_riders = _riders.OrderBy(rnd => Random.value).ToList();
				for(var i = 0; i < _riders.Count; i++) {
					var rider = _riders[i];
					rider.SetColumn((i < _riders.Count - 1) ? Mathf.FloorToInt(i / 2) : i - 1);
					rider.SetEmotion((i < _riders.Count - 1) ? RiderEmotion.ExertionWin : RiderEmotion.ExertionLose);
				}
				yield return new WaitForSeconds(itteration * itterationInterval);
			}
			
			_riders = _riders.OrderBy(rnd => Random.value).ToList();
			for(var i = 0; i < _riders.Count; i++) {
				var rider = _riders[i];
				// With five riders the final columns are 0,0,1,2, and the last rider is alone at
				// 4; that rider is named the winner below.
				rider.SetColumn((i < _riders.Count - 1) ? Mathf.Clamp(i - 1, 0, 3) : i);
				rider.SetEmotion((i < _riders.Count - 1) ? RiderEmotion.ExertionWin : RiderEmotion.ExertionNeutral);
			}

			yield return new WaitForSeconds(1f);

			var winner = _riders[_riders.Count - 1];
			winner.SetEmotion(RiderEmotion.Cheering);
			winner.ExclaimWin();
			// The ambient audio handler listens for this and fades out the sprint loop.
			MessageSystem.BroadCastToOthers<SprintFinishedMessage>(new SprintFinishedMessage(), this);
			TerrainMover.ChangeSpeed(BicycleRaceController.BaseTerrainSpeed, 2f);

			const int honks = 3;
			for(int i = 0; i < honks; i++) {
				winner.Honk();
				// Gaps between honks range from 0.05 to 0.30 seconds.
				yield return new WaitForSeconds(Random.value * 0.25f + 0.05f);
			}
		}
	}
}

/*
 * Assigns subjects to an ordered list of booklets on Start and on each entry to the Village state.
 * Once the village machine is found, it unfolds their first pages one after another. A
 * back-to-themes message stops that unfolding and closes each booklet that has games.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideTra.Messages;

namespace PrideTra
{
public sealed class BookletManager : MonoBehaviour
{
	[SerializeField]
	private List<Booklet> _bookletOrder             = null;
	[SerializeField]
	private float _timeBetweenUnfolds               = 1.5f;
	private Coroutine _delayedOpenRoutine;

	private void Awake()
	{
		MessageSystem.AddListener<VillageMachineFoundMessage>(OnVillageMachineFound);
		MessageSystem.AddListener<StateEnterMessage>(OnStateEntered);
	}

	void OnDestroy()
	{
		MessageSystem.RemoveListener<VillageMachineFoundMessage>(OnVillageMachineFound);
		MessageSystem.RemoveListener<StateEnterMessage>(OnStateEntered);
		MessageSystem.RemoveListener<GoBackToThemesMessage>(OnBackToThemes);
	}

	private void Start()
	{
		UpdateBooklets();
	}

	private void OnStateEntered(StateEnterMessage message, object sender)
	{
		if (message.StateName == ElviTraStateName.Village)
		{
			UpdateBooklets();
		}
	}

	// check which symbol can be seen and assign the subject
	private void UpdateBooklets()
	{
		var validSubjects = GameFilter.GetValidSubjects();

		int bookletTotal = _bookletOrder.Count;
		int subjectTotal = validSubjects.Count;

		int leftPosition = 0;
		// Left-side subjects fill slots from 0, and the others fill slots from 3 up to the end of
		// the list.
		int rightPosition = 3;

		// All booklets are reset first, so those that get no subject show nothing.
		foreach (var b in _bookletOrder)
		{
			b.SetSubject(SubjectName.None);
		}

		// Subjects past the booklet count are dropped. For example, with 6 booklets and valid
		// subjects [StartToRead, X, Linguistics], StartToRead goes to slot 0, X to slot 3, and
		// Linguistics to slot 1. Slots 2, 4 and 5 stay None.
		for (int i = 0; i < bookletTotal; ++i)
		{
			if (i < subjectTotal)
			{
				if(HasToBeLeft(validSubjects[i]))
				{
					_bookletOrder[leftPosition].SetSubject(validSubjects[i]);
					leftPosition++;
				}
				else if (rightPosition < bookletTotal)
				{
					_bookletOrder[rightPosition].SetSubject(validSubjects[i]);
					rightPosition++;
				}
			}
		}
	}

	private bool HasToBeLeft(SubjectName subject)
	{
		return (subject == SubjectName.ReadingComprehension) || (subject == SubjectName.StartToRead) || (subject == SubjectName.Linguistics);
	}

	private void OnVillageMachineFound(VillageMachineFoundMessage message, object sender)
	{
		_delayedOpenRoutine = StartCoroutine(DoOpenFirstPages());
		// Subscribed only once unfolding has started, and removed on first use.
		MessageSystem.AddListener<GoBackToThemesMessage>(OnBackToThemes);
	}

	private IEnumerator DoOpenFirstPages()
	{
		foreach (var booklet in _bookletOrder)
		{
			booklet.OpenFirstPage();

			// A wait follows every booklet, including those that show nothing, so list order sets
			// the timing.
			yield return new WaitForSeconds(_timeBetweenUnfolds);
		}
	}

	private void OnBackToThemes(GoBackToThemesMessage message, object sender)
	{
		MessageSystem.RemoveListener<GoBackToThemesMessage>(OnBackToThemes);

		StopCoroutine(_delayedOpenRoutine);
		_delayedOpenRoutine = null;

		foreach (var booklet in _bookletOrder)
		{
			if (booklet.HasGames)
			{
				booklet.Close();
			}
		}
	}
}
}

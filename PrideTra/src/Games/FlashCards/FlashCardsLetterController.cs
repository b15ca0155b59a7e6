/*
 * Letter variant of the flash cards game: it installs the letter provider and then runs the shared
 * content-loading coroutine.
 */
namespace PrideTra.Games.FlashCards
{
	public sealed class FlashCardsLetterController : BaseFlashCardsController
	{
		public override GameNames GameName => GameNames.FlashCardsLetters;

		public override void LoadContent()
		{
			_provider = new FlashCardsLetterExerciseProvider();
			StartCoroutine(DoLoadContent());
		}
	}
}

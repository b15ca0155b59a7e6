/*
 * Word variant of the flash cards game: it installs the word provider and then runs the shared
 * loading coroutine.
 */
namespace PrideTra.Games.FlashCards
{
	public sealed class FlashCardsWordController : BaseFlashCardsController
	{
		public override GameNames GameName => GameNames.FlashCardsWords;

		public override void LoadContent()
		{
			_provider = new FlashCardsWordExerciseProvider();
			StartCoroutine(DoLoadContent());
		}
	}
}

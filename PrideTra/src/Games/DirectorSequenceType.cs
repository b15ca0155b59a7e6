/*
 * Lists three sequence kinds: an intro, an end sequence and an in-game cutscene.
 */
namespace PrideTra.Games
{
	public enum DirectorSequenceType
	{
		Intro,
		EndSequence,
		InGameCutscene
	}
}

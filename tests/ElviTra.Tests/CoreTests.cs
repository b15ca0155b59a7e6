/*
 * Exercises the game's shared services directly: routing on the message bus by type and sender,
 * language selection and key expansion, exercise XML round trips, the audio pool's end-of-clip
 * callbacks and the mixer's mute toggles. The bus, the mixer singleton and the player are static
 * and shared, so parallel test runs are turned off for the assembly. Every listener a test adds is
 * removed before it returns, so that it cannot fire during another test's broadcasts.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Loca;
using PrideTra.Messages;
using RenlaLor.Cataoke;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElviTra.Tests
{
    /// <summary>The game's own services: message bus, localisation, exercise data, audio pool, mute toggles.</summary>
    public class CoreTests
    {
        /// <summary>
        /// Records its GameObject's name each time OnPressed hears a ButtonPressedMessage, so a
        /// test can tell which listener a broadcast reached.
        /// </summary>
        sealed class Listener : MonoBehaviour
        {
            public readonly List<string> Heard = new List<string>();

            public void OnPressed(ButtonPressedMessage message, object sender) => Heard.Add(name);
        }

        [Fact]
        public void MessageBus_DeliversByType_BindsSenders_AndSkipsTheSenderForOthers()
        {
            var a = new GameObject("a").AddComponent<Listener>();
            var b = new GameObject("b").AddComponent<Listener>();
            var untyped = new List<object>();
            MessageSystem.Callback any = (message, sender) => untyped.Add(sender);
            MessageSystem.AddListener<ButtonPressedMessage>(a.OnPressed);
            MessageSystem.AddListener<ButtonPressedMessage>(b.OnPressed, b);
            MessageSystem.AddListener(typeof(ButtonPressedMessage), any);
            try
            {
                // The message carries no sender, so only a and the untyped listener hear it; b,
                // registered with b as its sender, stays silent.
                MessageSystem.BroadCastToAll(new ButtonPressedMessage());
                Assert.Equal(new[] { "a" }, a.Heard);
                Assert.Empty(b.Heard);
                Assert.Single(untyped);

                // This time a is the sender, so a's own listener is skipped, while the untyped
                // listener still counts the message.
                MessageSystem.BroadCastToOthers(new ButtonPressedMessage(), a);
                Assert.Equal(new[] { "a" }, a.Heard);
                Assert.Equal(2, untyped.Count);

                // Once b is the sender, b's bound listener hears the message too, alongside a's
                // unbound one.
                MessageSystem.BroadCastToAll(new ButtonPressedMessage(), b);
                Assert.Equal(new[] { "a", "a" }, a.Heard);
                Assert.Equal(new[] { "b" }, b.Heard);
            }
            finally
            {
                MessageSystem.RemoveListener<ButtonPressedMessage>(a.OnPressed);
                MessageSystem.RemoveListener<ButtonPressedMessage>(b.OnPressed, b);
                MessageSystem.RemoveListener(typeof(ButtonPressedMessage), any);
            }
        }

        [Fact]
        public void Localisation_ReadsTheProjectsCsv_AndExpandsKeysInValues()
        {
            TextLocalization.Init();
            Assert.True(TextLocalization.SelectLanguage("nl-be"));

            Assert.Equal("Ja, stoppen", TextLocalization.Get("button_exit_confirm"));
            // The error text must begin with the Campfire key's value followed by more text, so a
            // key named inside a value is replaced by that key's own text.
            Assert.StartsWith(TextLocalization.Get("Campfire") + " kon niet geladen worden",
                TextLocalization.Get("error_campfire_assetbundles_load_failed"));
        }

        [Fact]
        public void ExerciseText_KeepsItsMarkup_AnEmptyText_AndEscapesThroughASaveAndLoad()
        {
            // The first exercise has an empty Text and a Question. The second mixes a tag, an
            // escaped ampersand and a CDATA section in its Text.
            var data = ("<CataokeData><Exercises><Exercise StartTheme=\"1\" EndTheme=\"2\"><Text/><Question>q</Question></Exercise>"
                + "<Exercise><Text>De <b>kat</b> &amp; <![CDATA[<link=\"answer\">hond</link>]]></Text></Exercise></Exercises></CataokeData>")
                .DeserializeXml<CataokeData>();
            string file = Path.Combine(Temp.Folder("data"), "Data.xml");
            XmlSerializer.SerializeToFile(file, data);

            // The parsed object and the copy read back from the file must give the same values, so
            // saving has to escape the ampersand and the markup again for the file to parse.
            foreach (var read in new[] { data, XmlSerializer.DeserializeFromFile<CataokeData>(file) })
            {
                Assert.Equal(("", "q"), (read.Exercises[0].Text.Value, read.Exercises[0].Question));
                Assert.Equal("De <b>kat</b> & <link=\"answer\">hond</link>", read.Exercises[1].Text.Value);
            }
        }

        static void PlayVoice(AudioClip clip, CallbackHandle callback)
        {
            var data = new AudioSourceData();
            data.SetToMB20Voice();
            data.clip = clip;
            AudioSourcePool.Play(data, new ActivationParams { isOnSoloTrack = true, callback = callback });
        }

        [Fact]
        public void AudioPool_RunsTheCallbackOnceWhenTheClipEnds_AndASoloClipStopsThePrevious()
        {
            var clip = Resources.Load<AudioClip>("UserInteraction");
            var receiver = new GameObject("receiver").AddComponent<Listener>();
            int first = 0, second = 0;

            // With a clip of length L, the first voice is still playing at L/2, so its callback
            // has not run yet.
            PlayVoice(clip, new CallbackHandle(receiver, () => first++));
            Player.RunFor(clip.length / 2);
            Assert.Equal(0, first);
            // Starting a second solo voice stops the first one, and the first callback runs within
            // 0.1 s while the second has not ended.
            PlayVoice(clip, new CallbackHandle(receiver, () => second++));
            Player.RunFor(0.1f);
            Assert.Equal((1, 0), (first, second));

            // Two more lengths later, the second voice has ended and run its callback once, and
            // the first has not run again.
            Player.RunFor(clip.length * 2);
            Assert.Equal((1, 1), (first, second));
        }

        [Fact]
        public void MuteToggles_BroadcastTheirNewState()
        {
            var heard = new List<string>();
            MessageSystem.GenericCallback<MusicMuteChangedMessage> music = (m, s) => heard.Add("music " + m.Muted);
            MessageSystem.GenericCallback<SoundMuteChangedMessage> sound = (m, s) => heard.Add("sound " + m.Muted);
            MessageSystem.AddListener(music);
            MessageSystem.AddListener(sound);
            // By reflection, the singleton controller is given a new AudioMixer in its private
            // _mixer field before any toggling.
            typeof(AudioMixerController).GetField("_mixer", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(AudioMixerController.Instance, new AudioMixer());

            // The order is music on, sound on, music off. Each toggle broadcasts its new muted
            // state, and sound stays muted on the shared instance afterwards.
            AudioMixerController.Instance.ToggleMusic();
            AudioMixerController.Instance.ToggleSound();
            AudioMixerController.Instance.ToggleMusic();

            MessageSystem.RemoveListener(music);
            MessageSystem.RemoveListener(sound);
            Assert.Equal(new[] { "music True", "sound True", "music False" }, heard);
            Assert.False(AudioMixerController.Instance.MusicIsMuted);
            Assert.True(AudioMixerController.Instance.SoundIsMuted);
        }
    }
}

/*
 * Plain data objects for one theater exercise: a background material and its characters, each with
 * every pose it owns, a working subset of poses to offer, and the pose currently chosen. They hold
 * no logic beyond appending to their lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrideTra.Games.Theater
{
    public sealed class TheaterExercise
    {
        public List<CharacterData> Characters { get; private set; }
        public Material Background { get; private set; }

        public TheaterExercise(Material background)
        {
            this.Characters = new List<CharacterData>();
            this.Background = background;
        }

        public void AddCharacter(CharacterData character)
        {
            this.Characters.Add(character);
        }
    }

    public sealed class CharacterData
    {
        public string Name { get; private set; }
        public List<PoseData> AllPoses { get; private set; }
        /// <summary>
        /// Starts empty and is filled by TheaterCharacter.ShufflePoses; AddPose only grows
        /// AllPoses.
        /// </summary>
        public List<PoseData> AvailablePoses { get; private set; }
        public Texture2D Portrait { get; private set; }
        /// <summary>
        /// Writable from outside, since TheaterCharacter stores the chosen pose here.
        /// </summary>
        public PoseData SelectedPose { get; set; }

        public CharacterData(string name, Texture2D portrait)
        {
            this.AllPoses = new List<PoseData>();
            this.AvailablePoses = new List<PoseData>();
            Name = name;
            this.Portrait = portrait;
        }

        public void AddPose(PoseData pose)
        {
            AllPoses.Add(pose);
        }
    }
    
    public sealed class PoseData
    {
        public string Name { get; private set; }
        public GameObject Prefab { get; private set; }
        public Texture2D Image { get; private set; }

        public PoseData(string name, GameObject prefab, Texture2D image)
        {
            this.Name = name;
            this.Prefab = prefab;
            this.Image = image;
        }
    }
}

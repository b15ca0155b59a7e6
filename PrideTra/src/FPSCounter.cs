/*
 * Measures frame rate by running an endless per-frame coroutine on the global CoroutineRunner.
 * Each frame adds its instantaneous FPS to a running batch. Once the accumulated time reaches the
 * batch length, the batch average is inserted into a sorted list and the running values reset.
 * Median reads that sorted list of batch averages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideTra.Helpers;

namespace PrideTra
{
    /// <summary>
    /// Averages FPS over 5-second batches and keeps the batch averages sorted, so Median can index
    /// them directly.
    /// </summary>
    public sealed class FPSCounter
    {
        private readonly float _secondsBetweenFPSBatches = 5;
        private readonly List<float> _fpsBatches = new List<float>();

        private float _fpsSum;
        private float _fpsCounts;
        private float _timePassed;

        private Coroutine _counterRoutine;

        public float Median
        {
            get
            {
                if (_fpsBatches.Count > 0)
                {
                    // Example with an even count: batches [20, 30, 40, 50] give (30+40)/2 = 35.
                    var mid = _fpsBatches.Count / 2;
                    if (_fpsBatches.Count % 2 == 0)
                        return (_fpsBatches[mid - 1] + _fpsBatches[mid]) / 2f;
                    else
                        return _fpsBatches[mid];
                }
                else
                    return 0;
            }
        }

        public void Start()
        {
            // Restarting stops the previous routine first, so at most one counting loop runs per
            // counter.
            if (_counterRoutine != null)
                Stop();

            _counterRoutine = CoroutineRunner.StartGlobalRoutine(Update());
        }

        /// <summary>
        /// Stopping keeps the partial batch's sum, count and elapsed time, so a later Start
        /// continues that unfinished batch.
        /// </summary>
        public void Stop()
        {
            if (_counterRoutine != null)
            {
                CoroutineRunner.StopRoutine(_counterRoutine);
                _counterRoutine = null;
            }
        }

        public void Destroy()
        {
            if (_counterRoutine != null)
                Stop();

            _fpsBatches.Clear();
        }

        private IEnumerator Update()
        {
            while (true)
            {
                CountFPS();
                // Yielding null resumes on the next frame, so CountFPS runs once per frame.
                yield return null;
            }
        }

        private void CountFPS()
        {
            // A zero deltaTime would add infinity to the sum.
            _fpsSum += 1 / Time.deltaTime;
            _fpsCounts++;
            _timePassed += Time.deltaTime;
            // A batch closes on the first frame that reaches the limit, so it can run slightly
            // past 5 seconds.
            if (_timePassed >= _secondsBetweenFPSBatches)
            {
                // This averages per-frame FPS values: frames at 50, 60 and 70 FPS give 180 / 3 =
                // 60.
                var average = _fpsSum / _fpsCounts;

                var index = 0;
                // Insertion sort step: inserts before the first larger value, keeping the list
                // ascending.
                for (index = 0; index < _fpsBatches.Count; index++)
                {
                    if (_fpsBatches[index] > average)
                        break;
                }
                // Equal values go after existing ones: inserting 40 into [30, 40] yields index 2,
                // giving [30, 40, 40].
                _fpsBatches.Insert(index, average);

                _fpsSum = 0;
                _fpsCounts = 0;
                _timePassed = 0;
            }
        }
    }
}

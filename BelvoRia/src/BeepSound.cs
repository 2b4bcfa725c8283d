/*
 * Plays a short fixed pattern of console beeps and pauses on a background thread, so the caller of
 * Beep is not held up. Beep starts a low-priority thread running Play, which walks the static tune
 * array in order. The thread, the last caught exception and the tune are static, so all callers
 * share one playback.
 */
using System;
using System.Threading;

namespace BelvoRia
{
    class BeepSound
    {

        private static Mutex mutex = new Mutex();
        private static Thread beepThread = null;
        private static Exception beepException = null;

        protected static void OnBeepException(Exception e)
        {
        }
        /// <summary>
        /// Starts playback only when no beep thread exists yet or the earlier one has finished; a
        /// call made while one is still alive returns at once and does not queue another run.
        /// </summary>
        public static void Beep()
        {
            // Beep is not re-entrant
            // If there's already another beep in progrress, then just return to the caller
            if (beepThread == null || !beepThread.IsAlive)
            {
                beepThread = new Thread(new ThreadStart(Play));
                beepThread.Name = "BeepThread";
                // Lowest priority keeps playback from competing with the caller's own work.
                beepThread.Priority = ThreadPriority.Lowest;
                beepThread.Start();
            }

        }
        private static void Play()
        {

            try
            {
                foreach (Note note in tune)
                {
                    // A rest sleeps for its duration's enum value in milliseconds, e.g. QUARTER
                    // sleeps 400 ms; every other note calls the parameterless Console.Beep, so its
                    // tone and duration values are not used.
                    if ((Tone.REST == note.NoteTone))
                        Thread.Sleep((int)(note.NoteDuration));
                    else
                       Console.Beep();
                }
            }
            catch (Exception e)
            {
                // Aborting the thread ends playback without being recorded; any other exception is
                // kept in beepException and passed to OnBeepException.
                if (!(e is ThreadAbortException))
                {
                    beepException = e;
                    OnBeepException(e);
                }
            }
        }
        protected enum Tone
        {
            REST = 0,
            GbelowC = 196,
            A = 220,
            Asharp = 233,
            B = 247,
            C = 262,
            Csharp = 277,
            D = 294,
            Dsharp = 311,
            E = 330,
            F = 349,
            Fsharp = 370,
            G = 392,
            Gsharp = 415
        }
        protected enum Duration
        {
            /// <summary>
            /// Each value halves the one before: 1600, 800, 400, 200 and 100 ms.
            /// </summary>
            WHOLE = 1600,
            HALF = WHOLE / 2,
            QUARTER = HALF / 2,
            EIGHTH = QUARTER / 2,
            SIXTEENTH = EIGHTH / 2
        }
        protected struct Note
        {
            private Tone toneVal;
            private Duration durVal;
            public Note(Tone frequency, Duration time)
            {
                toneVal = frequency;
                durVal = time;
            }
            public Tone NoteTone
            {
                get
                {
                    return toneVal;
                }
            }
            public Duration NoteDuration
            {
                get
                {
                    return durVal;
                }
            }
        }



        /// <summary>
        /// Three groups of two beeps each followed by a 400 ms rest.
        /// </summary>
        private static Note[] tune = {
										 new Note(Tone.B,Duration.QUARTER),
										 new Note(Tone.B,Duration.QUARTER),
										 new Note(Tone.REST,Duration.QUARTER),
										 new Note(Tone.B,Duration.QUARTER),
										 new Note(Tone.B,Duration.QUARTER),
										 new Note(Tone.REST,Duration.QUARTER),
										 new Note(Tone.B,Duration.QUARTER),
										 new Note(Tone.B,Duration.QUARTER),
										 new Note(Tone.REST,Duration.QUARTER),
									 };
    }
}

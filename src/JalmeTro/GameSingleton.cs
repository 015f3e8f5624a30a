/*
 * Holds game-wide data in one instance reached through Instance: the current Player record, debug
 * flags and a list of finished runs. startPlaytime stamps the start and passLevel adds each
 * level's time to the score. saveTimeRecord stamps the end and appends a copy of Player to the
 * list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace JalmeTro {
    // Game data
    public sealed class GameSingleton {    
        
        public Highscore Player = new Highscore();
        public bool KEYBOARD_INPUT = false;
        public bool DEBUG_TESTING = false;

        public string lastLevel = null;
        public string gesturesDownloaded = null;

        private List<Highscore> times = new List<Highscore>();
        
        /// <summary>
        /// The instance is created once when the class initializes, and the private constructor
        /// keeps any other instance from being made.
        /// </summary>
        private static readonly GameSingleton instance = new GameSingleton();
        private GameSingleton() {}
        
        public static GameSingleton Instance {
            get {
                return instance;
            }
        }

        /// <summary>
        /// Playtime recording
        /// </summary>
        public void startPlaytime() {
            Player.scoreTime = 0;
            Player.startTime = DateTime.Now;
        }

        public void stopPlaytime() {
            Player.scoreTime = 0;
        }
        
        public void passLevel(string level, float time) {
            Player.scoreTime += time;
        }

        /// <summary>
        /// How long it took to complete the game
        /// </summary>
        public void saveTimeRecord() {
            // With DEBUG_TESTING set, the stored score is float.MaxValue whatever time was played.
            if (DEBUG_TESTING) { Player.scoreTime = float.MaxValue; }
            
            Player.endTime = DateTime.Now;
            // A new Highscore is stored, so later changes to Player, such as the next
            // startPlaytime, leave this record as it was.
            times.Add(new Highscore { name = Player.name, scoreTime = Player.scoreTime, startTime = Player.startTime, endTime = Player.endTime });
        }
        
        /// <summary>
        /// The records saved so far, oldest first.
        /// </summary>
        public Highscore[] getTimes() {
            return times.ToArray();
        }
        
        public class Highscore {
            public string name = string.Empty;
            public float scoreTime = 0;
            public DateTime startTime = new DateTime();
            public DateTime endTime = new DateTime();
        }
    }
}

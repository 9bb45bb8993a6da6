/*
 * Loads the trivia levels and string table from JSON beside the executable, builds the five
 * screens once in LoadContent, and each frame updates and draws only the screen that GameState
 * names. All screens share one SpriteBatch, and Draw opens and closes it around the current
 * screen's Draw. Screen switches go through the GameState setter, which needs LoadContent to have
 * filled the dictionary first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using TriviaData;
using TriviaGame.states;

namespace TriviaGame
{
    /// <summary>
    /// The game: loads the level data and strings, creates the screens once and updates and
    /// draws the current one.
    /// </summary>
    public class TrivGame : Game
    {
        public enum GameStateEnum { Intro, Splash, LevelSelect, Questions, Complete }

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Dictionary<GameStateEnum, GameStateComponent> states;
        GameStateEnum gameState;

        /// <summary>
        /// Only the constructor reads this, so changing it later does not resize the back buffer.
        /// </summary>
        public Point Resolution = new Point(1280, 720);
        public List<TriviaLevelData> GameLevelData;
        public Dictionary<string, string> GameStrings;
        public int CurrentLevel;
        public PlayerIndex PlayerIndex;
        public bool GameFull;
        public float LastScore;

        public TrivGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = Resolution.X;
            graphics.PreferredBackBufferHeight = Resolution.Y;
            Content.RootDirectory = "Content";

            // Both files are read when the game is constructed, so a missing file or malformed
            // JSON throws from the constructor before any content loads.
            GameLevelData = JsonSerializer.Deserialize<List<TriviaLevelData>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "levels.json")));
            GameStrings = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "strings.json")));
        }

        /// <summary>
        /// Switches the screen and calls its Reset.
        /// </summary>
        public GameStateEnum GameState
        {
            get { return gameState; }
            set
            {
                gameState = value;
                // Reset runs on every assignment, even one that names the current screen. Before
                // LoadContent the dictionary is null, so this throws.
                states[gameState].Reset();
            }
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            states = new Dictionary<GameStateEnum, GameStateComponent>();
            states[GameStateEnum.Intro] = new IntroState(this, spriteBatch);
            states[GameStateEnum.Splash] = new SplashState(this, spriteBatch);
            states[GameStateEnum.LevelSelect] = new LevelSelectState(this, spriteBatch);
            states[GameStateEnum.Questions] = new QuestionsState(this, spriteBatch);
            states[GameStateEnum.Complete] = new CompleteState(this, spriteBatch);
            // The Intro starts its song as it loads, so it is entered without a Reset.
            gameState = GameStateEnum.Intro;
        }

        protected override void Update(GameTime gameTime)
        {
            states[gameState].Update(gameTime);
            // base.Update then updates the game's Components collection, after the current screen.
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            states[gameState].Draw(gameTime);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Plays the sound effect of that name; throws ContentLoadException when there is none.
        /// </summary>
        public void PlaySound(string name)
        {
            // The content manager caches each asset by name, so only a sound's first play reads it
            // from disk.
            Content.Load<SoundEffect>("sounds/" + name).Play();
        }
    }
}

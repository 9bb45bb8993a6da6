/*
 * Runs the level-select screen: it reads four gamepads, moves a highlighted level across a
 * scrolling row of up to three level cards, and either starts the chosen level or, for a locked
 * level in a trial copy, opens the marketplace or a timed message. Update polls input at most
 * every 200 ms and uses per-pad held flags so that each press acts once. It keeps the scroll
 * offset in step with the selection and animates an LED indicator while the message is up. Draw
 * reads the same fields to fade in the header, cards, lock overlays and message. Reset restores
 * the held flags and fade so the screen can be entered again.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace TriviaGame.states {
	/// <summary>
	/// The shared full-game flag on Game is both read and set here by CheckFullGame, CanGameRun and
	/// Update, so whether a level is locked can change while this screen is showing.
	/// </summary>
	public class LevelSelectState : GameStateComponent {
		/// <summary>
		/// Number of level cards shown at once; maxCount is the smaller of this and the number of
		/// levels.
		/// </summary>
		const int MAX_BUTTONS = 3;
		const int MAX_BUTTON_SIZE = 300;
		string instructions;
		Vector2 instrucPos;
		Vector2 instrucPosB;
		SpriteFont instrucFont;
		SpriteFont instrucFontSmall;
		/// <summary>
		/// Fade-in factor applied to every draw; it rises 0.4 per second, so the screen is fully
		/// opaque after about 2.5 s.
		/// </summary>
		float textAlpha = 0.0f;
		int maxCount = 0;
		bool dialogOnScreen = false;
		Texture2D[] ledTextures = new Texture2D[4];
		/// <summary>
		/// Only one entry is true at a time; Update moves it to animate the LED indicator, and Draw
		/// picks the LED letter by its index.
		/// </summary>
		bool[] showLeds = new bool[4];
		bool stopSearch = false;
		/// <summary>
		/// Pad index (0 to 3) of the player who triggered the message; its LED stays lit once the
		/// animation stops.
		/// </summary>
		int signedOffIndex = 0;
		Vector2 dialogPosA;
		Vector2 dialogPosB;
		Vector2 dialogPosC;
		Vector2 ledPosition;
		int signedInCount = 0;
		bool trialExpired = false;
		/// <summary>
		/// Indices of the levels that can be played without the full game, which are also checked
		/// by CheckTrialLevel.
		/// </summary>
		int[] trialLevels = { 0, 1, 3 };
		#region Fix for Cert issues

		int cl; 
		/// <summary>
		/// Setter clamps the selection to the valid level range and plays the button sound only
		/// when the value really changes, so holding left on the first level stays silent.
		/// </summary>
		int currentLevel {get{return cl;} 
			set{
				if (value<0)
					value=0;
				if(value>=Game.GameLevelData.Count)
				{
					value=Game.GameLevelData.Count-1;
				}
				if(value!=cl)
				{
					cl=value;
					try
					{
						Game.PlaySound("button-press");
					}
					catch {}
				}
				}
			}

		int ofs;
		/// <summary>
		/// Index of the first visible card, clamped like currentLevel but with no sound; Update
		/// shifts it by one so the selection stays inside the visible window.
		/// </summary>
		int Offset {get{return ofs;}
			set{
				if (value<0)
					value=0;
				if(value>=Game.GameLevelData.Count)
				{
					value=Game.GameLevelData.Count-1;
				}
				ofs=value;
				}
			}
		#endregion
		float dialogOnScreenTimer = 0.0f;
		
		float dialogOnScreenTime = 4.0f;
		float ledTimer = 0.0f;
		float ledTime = 0.2f;
		int ledIndex = 0;
		float stopSearchTimer = 0.0f;
		float stopSearchTime = 2.0f;
		bool checkFullGame = true;
		/// <summary>
		/// True means the button is treated as already held on that pad, so a press only acts on
		/// the release-to-press change. Starting as true means a button still held from the
		/// previous screen does nothing.
		/// </summary>
		bool[] aDown = new bool[] { true, true, true, true };
		bool[] bDown = new bool[] { true, true, true, true };
		bool[] yDown = new bool[] { true, true, true, true };
		/// <summary>
		/// Total game time in milliseconds of the last input poll, used to throttle polling to once
		/// every 200 ms.
		/// </summary>
		double lastInput = 0;
		public LevelSelectState(TrivGame game, SpriteBatch spriteBatch)
			: base(game, spriteBatch) {
			instructions = Game.GameStrings["LevelSelectInstructions"];
			instrucFont = Game.Content.Load<SpriteFont>("fonts\\Subtitle");
			instrucFontSmall = Game.Content.Load<SpriteFont>("fonts\\SubtitleSmall");
			instrucPos = new Vector2();
			// Centres the text horizontally: half the screen width minus half the measured text
			// width. For example, with a width of 1280 and text 400 wide, X = 640 - 200 = 440.
			instrucPos.X = Game.Resolution.X / 2 - instrucFont.MeasureString(instructions).X / 2;
			instrucPos.Y = 65;
            
			instrucPosB = new Vector2();
			instrucPosB.X = Game.Resolution.X / 2 - instrucFont.MeasureString("Levels require the full version of the game.").X / 2;
			instrucPosB.Y = 65;

			// For example, 5 levels give 3 cards and 2 levels give 2 cards.
			maxCount = game.GameLevelData.Count > MAX_BUTTONS ? MAX_BUTTONS : game.GameLevelData.Count;

			for (int b = 0; b < 4; b++) {
				bDown[b] = aDown[b] = yDown[b] = true;
			}

			dialogPosA = new Vector2(100f, 55f);
			dialogPosC = new Vector2(100f, 55f);
			dialogPosB = new Vector2(100f, 100f);

			dialogPosA.X = Game.Resolution.X / 2 - instrucFontSmall.MeasureString("Your trial period has expired.").X / 2;
			dialogPosC.X = Game.Resolution.X / 2 - instrucFontSmall.MeasureString("This level is not available.").X / 2;
			dialogPosB.X = Game.Resolution.X / 2 - instrucFontSmall.MeasureString("For the full version of the game, please sign in to Xbox LIVE.").X / 2;
			// The LED indicator sits 135 px from the right edge, 10 px above the first message
			// line.
			ledPosition = new Vector2(Game.Resolution.X - 135, dialogPosA.Y - 10);

			trialLevels = new int[] { 0, 1, 3 };
			CheckFullGame();
		}

		/// <summary>
		/// Marks the game as full when at least one gamer is signed in and the Guide does not
		/// report trial mode. Once set, nothing in this screen clears it.
		/// </summary>
		void CheckFullGame() {
			if (!Game.GameFull) {
				for (int n = 0; n < Gamer.SignedInGamers.Count; n++) {
					if (!Guide.IsTrialMode) {
						Game.GameFull = true;
					}
				}
			}
		}

		public override void Update(GameTime gameTime) {
			// CheckFullGame runs once on the first frame after construction or Reset, and not
			// every frame.
			if (checkFullGame) {
				CheckFullGame();
				checkFullGame = false;
			}
			if (textAlpha < 1) {
				textAlpha += 0.4f * (float)gameTime.ElapsedGameTime.TotalSeconds;
			}
			// Input is polled only every 200 ms. lastInput is updated even when no button was
			// pressed, so holding a direction steps the selection about five times a second.
			if (gameTime.TotalGameTime.TotalMilliseconds - lastInput >= 200) {
				// Every connected pad is read, so any of the four players can move the selection,
				// and the pad that presses A becomes Game.PlayerIndex.
				for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++) {

					GamePadState gamePadState = GamePad.GetState(p);
					if (gamePadState.IsConnected) {
						// Any leftward stick tilt, however small, counts as a press, as does the
						// D-pad.
						if (gamePadState.DPad.Left == ButtonState.Pressed || gamePadState.ThumbSticks.Left.X < 0) {
							currentLevel--;
							dialogOnScreen = false;
							CheckFullGame();
						}
						if (gamePadState.DPad.Right == ButtonState.Pressed || gamePadState.ThumbSticks.Left.X > 0) {
							currentLevel++;
							dialogOnScreen = false;
							if (!Game.GameFull) {
								// Game isn't Full, make sure they aren't a trial player!
								for (int n = 0; n < Gamer.SignedInGamers.Count; n++) {
									// assume the game is full, but...
									if (!Guide.IsTrialMode) {
										Game.GameFull = true;
									}
								}
							}
						}

						// The else-if chain gives B priority over A, and A over Y, when several
						// buttons are held on the same pad.
						if (gamePadState.IsButtonDown(Buttons.B)) {
							// B acts only on a fresh press. It closes an open message, or else
							// returns to the splash state, and it clears the pad's A and Y held
							// flags.
							if (!bDown[(int)p]) {
								// if there's a dialog up, clear it, otherwise back out
								if (!dialogOnScreen) {
									Game.GameState = TrivGame.GameStateEnum.Splash;
									aDown[(int)p] = false;
									yDown[(int)p] = false;
								} else {
									dialogOnScreen = false;
									aDown[(int)p] = false;
									yDown[(int)p] = false;
								}

							}
							bDown[(int)p] = true;
						} else if (gamePadState.IsButtonDown(Buttons.A)) {
							// CanGameRun may set the full-game flag as a side effect, so a gamer
							// who signed in with a full licence can start a locked level on this
							// press.
							if (CanGameRun()) {
								if (!aDown[(int)p]) {
									Game.PlayerIndex = p;
									SelectLevel();
									bDown[(int)p] = false;
									yDown[(int)p] = false;
								}
								aDown[(int)p] = true;
							} else {
								if (!aDown[(int)p]) {
									bDown[(int)p] = false;
									yDown[(int)p] = false;
									bool gameLaunched = false;
									// The purchase path runs only in trial mode, with the Guide
									// closed and no message already shown. Otherwise pressing A
									// just closes an open message.
									if (Guide.IsTrialMode && !Guide.IsVisible && !dialogOnScreen) {

										for (int n = 0; n < Gamer.SignedInGamers.Count; n++) {
											// Looks for the signed-in gamer on this pad. If that
											// gamer may buy content, the marketplace opens and the
											// loop stops; any exception from the Guide is ignored.
											if (Gamer.SignedInGamers[n].PlayerIndex == p) {
												if (Gamer.SignedInGamers[n].Privileges.AllowPurchaseContent &&
													!Guide.IsVisible) {
													gameLaunched = true;
													try {
														Guide.ShowMarketplace(Gamer.SignedInGamers[n].PlayerIndex);
													} catch { }
													break;
												} else {
													// A gamer without purchase rights gets the message
													// with trialExpired set, which shows the longer
													// two-line text.
													gameLaunched = true;
													signedOffIndex = (int)p;
													trialExpired = true;
													LaunchOnScreenMessage();
												}
											}
										}
										// No gamer is signed in on this pad, so the message is
										// shown with trialExpired left as it was.
										if (!gameLaunched) {
											signedOffIndex = (int)p;
											LaunchOnScreenMessage();
										}
									} else {
										if (dialogOnScreen) {
											dialogOnScreen = false;
										}
									}
								}
								aDown[(int)p] = true;
							}
						} else if (gamePadState.IsButtonDown(Buttons.Y) && !Game.GameFull) {
							if (!yDown[(int)p]) {
								aDown[(int)p] = false;
								bDown[(int)p] = false;
								bool gameLaunched = false;
								if (Guide.IsTrialMode && !Guide.IsVisible && !dialogOnScreen) {

									for (int n = 0; n < Gamer.SignedInGamers.Count; n++) {
										if (Gamer.SignedInGamers[n].PlayerIndex == p) {
											if (Gamer.SignedInGamers[n].Privileges.AllowPurchaseContent &&
												!Guide.IsVisible) {
												gameLaunched = true;
												try {
													Guide.ShowMarketplace(Gamer.SignedInGamers[n].PlayerIndex);
												} catch { }
												break;
											} else {
												gameLaunched = true;
												signedOffIndex = (int)p;
												trialExpired = false;
												LaunchOnScreenMessage();
											}
										}
									}
									if (!gameLaunched) {
										signedOffIndex = (int)p;
										LaunchOnScreenMessage();
									}

								} else {
									if (dialogOnScreen) {
										dialogOnScreen = false;
									}
								}
								// Unlike A and B, the Y held flag is set only after a fresh press
								// is handled. While Y stays down it remains true, so the press
								// does not repeat.
								yDown[(int)p] = true;
							}

						} else {
							// With no button down, all three flags clear, so the next press on
							// this pad will act.
							aDown[(int)p] = bDown[(int)p] = yDown[(int)p] = false;
						}
					}
				}
				lastInput = gameTime.TotalGameTime.TotalMilliseconds;
			}

			// Offset moves one step per frame toward the selection. For example, with 3 cards,
			// Offset 0 and currentLevel 3, Offset becomes 1 and levels 1 to 3 are shown.
			if (currentLevel >= (Offset + maxCount)) {
				Offset++;
			} else {
				if (currentLevel < Offset) {
					Offset--;
				}
			}

			if (dialogOnScreen) {
				// The message hides after 4 s. The LED animation stops after 2 s and then lights
				// only the LED of the pad that triggered it.
				dialogOnScreenTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
				if (dialogOnScreenTimer > dialogOnScreenTime) {
					dialogOnScreen = false;
					dialogOnScreenTimer = 0;
				}
				stopSearchTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
				if (stopSearchTimer > stopSearchTime) {
					stopSearch = true;
					for (int n = 0; n < showLeds.Length; n++) {
						showLeds[n] = false;
					}
					showLeds[signedOffIndex] = true;
					stopSearchTimer = 0;
				}
				if (!stopSearch) {
					// Before the 2 s stop, the lit LED moves to the next of the four every 0.2 s
					// and wraps from 3 back to 0.
					ledTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
					if (ledTimer > ledTime) {
						ledIndex++;
						if (ledIndex > 3) {
							ledIndex = 0;
						}
						for (int n = 0; n < showLeds.Length; n++) {
							showLeds[n] = false;
						}
						showLeds[ledIndex] = true;
						ledTimer = 0;
					}
				}
			}

			base.Update(gameTime);
		}

		/// <summary>
		/// Opens the message and restarts both its timers and the LED animation. Callers set
		/// signedOffIndex and trialExpired first.
		/// </summary>
		private void LaunchOnScreenMessage() {
			dialogOnScreen = true;
			stopSearch = false;
			dialogOnScreenTimer = 0;
			stopSearchTimer = 0;
		}

		/// <summary>
		/// Returns true when currentLevel is one of trialLevels, for example level 3 but not level
		/// 2.
		/// </summary>
		bool CheckTrialLevel() {
			bool trialLevel = false;
			for (int n = 0; n < trialLevels.Length; n++) {
				if (currentLevel == trialLevels[n])
					trialLevel = true;
			}
			return trialLevel;
		}

		/// <summary>
		/// Returns true if the game is full or the selected level is a trial level. Otherwise it
		/// falls back to the same signed-in and not-trial check as CheckFullGame, which may set the
		/// full flag.
		/// </summary>
		bool CanGameRun() {
			bool run = false;

			if (Game.GameFull) {
				run = true;
			} else if (CheckTrialLevel()) {
				run = true;
			} else {
				for (int n = 0; n < Gamer.SignedInGamers.Count; n++)
					if (!Guide.IsTrialMode) {
						run = true;
						Game.GameFull = true;
					}
			}

			return run;
		}

		/// <summary>
		/// Copies the selection to the game, switches to the question state, stops the menu music
		/// and plays the press sound.
		/// </summary>
		void SelectLevel() {
			Game.CurrentLevel = currentLevel;
			Game.GameState = TrivGame.GameStateEnum.Questions;
			MediaPlayer.Stop();
			Game.PlaySound("button-press");
		}

		public override void Draw(GameTime gameTime) {
			int buttonSize = MAX_BUTTON_SIZE;
			int buttonHeight = 400;
			// Splits the leftover width into maxCount + 1 equal gaps. For example, a width of 1280
			// with 3 cards of 300 gives (1280 - 900) / 4 = 95 px.
			int buttonSpace = (Game.Resolution.X - (buttonSize * maxCount)) / (maxCount + 1);

			SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\levels_title_bg"),
				new Rectangle(25, 25, Game.Resolution.X - 50, 150),
				Color.White * textAlpha);


			char[] letters = "ABCD".ToCharArray();

			// With no message showing, the header shows the instructions for a playable level and
			// the full-version notice for a locked one. Every text is drawn twice, first in black
			// 4 px down and right as a shadow.
			if (!dialogOnScreen) {
				if (Game.GameFull || CheckTrialLevel()) {
					SpriteBatch.DrawString(instrucFont, instructions,
												new Vector2(instrucPos.X + 4, instrucPos.Y + 4), Color.Black * textAlpha);
					SpriteBatch.DrawString(instrucFont, instructions, instrucPos, Color.White * textAlpha);
				} else if (!Game.GameFull && !CheckTrialLevel()) {
					SpriteBatch.DrawString(instrucFont, "This level requires the full version of the game.",
												new Vector2(instrucPosB.X + 4, instrucPosB.Y + 4), Color.Black * textAlpha);
					SpriteBatch.DrawString(instrucFont, "This level requires the full version of the game.", instrucPosB, Color.White * textAlpha);
				}

			} else {
				if (dialogOnScreen) {
					SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\guide\\buttonshadow"),
						new Vector2(ledPosition.X + 4, ledPosition.Y + 4),
						Color.Black * textAlpha);
					for (int n = 0; n < letters.Length; n++) {
						if (showLeds[n]) {

							// While searching, green is drawn over yellow. After the stop, yellow
							// is drawn over green, and the button texture switches from white to
							// green.
							if (!stopSearch) {
								SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\guide\\ledyellow_" + letters[n].ToString().ToUpper()), ledPosition, Color.White * textAlpha);
								SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\guide\\ledgreen_" + letters[n].ToString().ToUpper()), ledPosition, Color.White * textAlpha);
							} else {
								SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\guide\\ledgreen_" + letters[n].ToString().ToUpper()), ledPosition, Color.White * textAlpha);
								SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\guide\\ledyellow_" + letters[n].ToString().ToUpper()), ledPosition, Color.White * textAlpha);
							}
						}
					}
					if (stopSearch) {
						SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\guide\\buttongreen"), ledPosition, Color.White * textAlpha);
					} else {
						SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\guide\\buttonwhite"), ledPosition, Color.White * textAlpha);
					}
					// The two-line form shows the expired or not-available line and then the
					// sign-in line. The one-line form moves the sign-in line up 25 px to take the
					// first line's place.
					if (trialExpired) {
						if (CheckTrialLevel()) {
							SpriteBatch.DrawString(instrucFontSmall, "Your trial period has expired.",
														new Vector2(dialogPosA.X + 4, dialogPosA.Y + 4), Color.Black * textAlpha);

							SpriteBatch.DrawString(instrucFontSmall, "Your trial period has expired.",
															dialogPosA, Color.White * textAlpha);
						} else {
							SpriteBatch.DrawString(instrucFontSmall, "This level is not available.",
														new Vector2(dialogPosC.X + 4, dialogPosC.Y + 4), Color.Black * textAlpha);

							SpriteBatch.DrawString(instrucFontSmall, "This level is not available.",
															dialogPosC, Color.White * textAlpha);
						}

						SpriteBatch.DrawString(instrucFontSmall, "For the full version of the game, please sign in to Xbox LIVE.",
													new Vector2(dialogPosB.X + 4, dialogPosB.Y + 4), Color.Black * textAlpha);

						SpriteBatch.DrawString(instrucFontSmall, "For the full version of the game, please sign in to Xbox LIVE.",
													dialogPosB, Color.White * textAlpha);
					} else {
						SpriteBatch.DrawString(instrucFontSmall, "For the full version of the game, please sign in to Xbox LIVE.",
													new Vector2(dialogPosB.X + 4, dialogPosB.Y + 4 - 25), Color.Black * textAlpha);

						SpriteBatch.DrawString(instrucFontSmall, "For the full version of the game, please sign in to Xbox LIVE.",
														new Vector2(dialogPosB.X, dialogPosB.Y - 25), Color.White * textAlpha);
					}
				}
			}

				// The background is inset 15 px on the left when the first level is visible and 15
				// px on the right when the last is visible. For example, with Offset 0 and more
				// levels to the right, it spans from x = 15 with width X - 15, reaching the right
				// edge.
				int widthMax = (Offset + maxCount) < Game.GameLevelData.Count ? Game.Resolution.X : Game.Resolution.X - 15;
				int widthMin = Offset != 0 ? 0 : 15;

			if(widthMin>0){
				widthMax-=widthMin;
			}
			SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\levels_background"),
				new Rectangle(widthMin, 200, widthMax, Game.Resolution.Y -250), Color.White * textAlpha);

			// In a trial copy, a Y button prompt for buying the game is drawn near the top of the
			// background.
			if (!Game.GameFull) {
				SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\buttons\\buttonOn_Y"),
					new Rectangle(Game.Resolution.X / 2 - 100 + 4, 200 + 4,44,44),
					Color.Black * textAlpha);
				SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\buttons\\buttonOn_Y"),
					new Rectangle(Game.Resolution.X / 2 - 100, 200,44,44),
					Color.White * textAlpha);

				SpriteBatch.DrawString(instrucFontSmall, "Buy Game", 
					new Vector2(Game.Resolution.X / 2 - 50 + 4, 200 + 10 + 4),
							Color.Black * textAlpha);
				SpriteBatch.DrawString(instrucFontSmall, "Buy Game",
					new Vector2(Game.Resolution.X / 2 - 50, 200 + 10), Color.White * textAlpha);
			}
			
			int levelCount = 0;
			for (int n = Offset; n < (Offset + maxCount) && n < Game.GameLevelData.Count; n++) {
				// The selected card is drawn fully opaque with lime titles; the others are drawn
				// at quarter opacity with white titles.
				float rectAlpha = n == currentLevel ? 1.0f : 0.25f;
				Color frontColor = n != currentLevel ? Color.White : Color.Lime;

				Rectangle styleRect = new Rectangle(
					buttonSpace + ((buttonSize + buttonSpace) * levelCount), 225,
					buttonSize, buttonHeight);

				// Level textures are numbered from 1, so level index 0 loads level1.
				SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\level_images\\level" + (n + 1)),
													styleRect, Color.White * textAlpha * rectAlpha);

				SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\graphics\\mask"),
                                                     styleRect, Color.White * textAlpha * rectAlpha);

				// The lock overlay is shown on every level other than 0, 1 and 3 while the game is
				// not full.
				if (!Game.GameFull && !(n == 0 || n == 1 || n == 3)) {
					SpriteBatch.Draw(Game.Content.Load<Texture2D>("textures\\graphics\\lock"),
									styleRect, Color.White * textAlpha * rectAlpha);
				}
                String levelTitle = Game.GameLevelData[n].Title;
				Vector2 titlePos = new Vector2();
				// The title is centred under its card, and the subtitle sits 35 px below the
				// card's bottom edge.
				titlePos.X = styleRect.X + styleRect.Width / 2 - instrucFont.MeasureString(levelTitle).X / 2;
				titlePos.Y = styleRect.Bottom;

				SpriteBatch.DrawString(instrucFont, levelTitle,
										titlePos + new Vector2(4, 4), Color.Black * textAlpha);
				SpriteBatch.DrawString(instrucFont, levelTitle,
										titlePos, frontColor * textAlpha);

				string subTitle = Game.GameLevelData[n].SubTitle;
				Vector2 subTitlePos = new Vector2();
				subTitlePos.X = styleRect.X + styleRect.Width / 2 - instrucFontSmall.MeasureString(subTitle).X / 2;
				subTitlePos.Y = styleRect.Bottom + 35;

				SpriteBatch.DrawString(instrucFontSmall, subTitle,
									subTitlePos + new Vector2(4, 4), Color.Black * textAlpha);
				SpriteBatch.DrawString(instrucFontSmall, subTitle,
									subTitlePos, frontColor * textAlpha);

				levelCount++;
			}
			base.Draw(gameTime);
		}

		/// <summary>
		/// Restores the state this screen had when constructed: no fade, held flags set, no
		/// message, and a full-game check pending for the next Update. currentLevel and Offset are
		/// kept as they were.
		/// </summary>
		public override void Reset() {
			textAlpha = 0;
			lastInput = 0;
			for (int b = 0; b < 4; b++) {
				bDown[b] = aDown[b] = yDown[b] = true;
			}
			dialogOnScreen = false;
			trialExpired = false;
			checkFullGame = true;
		}
	}
}

/*
 * Plays an animated intro scene before switching the game to its splash state, while looping a
 * background song. Initialize loads every asset and seeds all positions. Each frame, Update calls
 * MoveGoods, MoveClouds, RotateGauges and LightCircuits, scrolls the belts and credits, advances
 * the wheel frames, runs the opening logo fade and the exit fade, and polls gamepads. Draw then
 * layers the scene back to front using the state that Update leaves behind. When the exit fade
 * finishes, Update sets the game state to Splash and stops the music. Reset rewinds the fades,
 * belts, wheels and flags so the intro can be shown again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TriviaGame.states
{
    /// <summary>
    /// A game state component that owns all intro assets and animation state. Motion is a mix of
    /// fixed per-frame steps and steps scaled by elapsed seconds, so some parts run faster at
    /// higher frame rates.
    /// </summary>
    public class IntroState : GameStateComponent
    {
        Texture2D blueSkyTx, bkBlackTx, bkBlueTx, DAlogoTx,aTx,bkWhiteTx,bTx;
        Rectangle backgroundRct;
        SpriteFont lcdFt;
        Song forest;
        SpriteFont font;

        /// <summary>
        /// Four sprite pairs that take turns. An a sprite falls in from above the screen, then
        /// slides right. When it finishes, the b sprite at the same index starts sliding off to the
        /// right.
        /// </summary>
        Texture2D[] a = new Texture2D[4];
        Texture2D[] b = new Texture2D[4];
        Vector2[] aPosition = new Vector2[4];
        Vector2[] bPosition = new Vector2[4];
        Vector2[] aInitPosition = new Vector2[4];
        Vector2[] bInitPosition = new Vector2[4];
        /// <summary>
        /// Flags for which a and b sprites are currently animating. Initialize starts only a[0],
        /// and each a sprite hands off to the next while it rides.
        /// </summary>
        bool[] aMove = new bool[4];
        bool[] bMove = new bool[4];
        /// <summary>
        /// Fade-in opacity for each a sprite, from 0 to 1, reset to 0 when that sprite recycles.
        /// </summary>
        float[] alpha = new float[4];

        /// <summary>
        /// Two scrolling text lines, moved left by beltSpeed and wrapped by Update so they never
        /// overlap on screen.
        /// </summary>
        string[] creditsSt = new string[2];
        Vector2[] creditsPos = new Vector2[2];

        /// <summary>
        /// Two independent cloud chains (a and b), four slots each. In each chain only one slot
        /// moves at a time, and it passes the turn on when it leaves the top of the screen.
        /// </summary>
        Vector2[] aCloudPosition = new Vector2[4];
        Vector2[] bCloudPosition = new Vector2[4];
        Vector2[] aCloudInitialPosition = new Vector2[4];
        Vector2[] bCloudInitialPosition = new Vector2[4];
        float[] aCloudAlpha = new float[4];
        float[] bCloudAlpha = new float[4];
        bool[] aCloudMove = new bool[4];
        bool[] bCloudMove = new bool[4];
        /// <summary>
        /// Current draw scale per cloud, grown from 0 up to the matching random cap in the
        /// RandomScale arrays, which is drawn from 0.5 to 0.9.
        /// </summary>
        float[] aCloudScale = new float[4];
        float[] bCloudScale = new float[4];
        float[] aCloudRandomScale = new float[4];
        float[] bCloudRandomScale = new float[4];
        Random random = new Random();

        Texture2D cloudTx;
        /// <summary>
        /// Horizontal drift shared by every cloud, as an integer value from -4 to 5. Clouds move by
        /// wind/10 pixels per frame, subtracted, so positive wind pushes them left.
        /// </summary>
        float wind;

        Texture2D coverTx;
        /// <summary>
        /// Source rectangles for a 10-frame wheel sprite sheet stacked vertically, each frame
        /// 61x61.
        /// </summary>
        Rectangle[] wheelsRect;
        Texture2D blueWheelsTx, redWheelsTx;
        Texture2D frameTopRedTx, frameBottomRedTx, frameTopBlueTx, frameBottomBlueTx;


        Texture2D gaugeBigTx, gaugeSmallBlueTx, gaugeSmallRedTx;
        /// <summary>
        /// Gauge needle angles in radians, each swinging back and forth between its own bounds. The
        /// Up flags give the direction and start as false.
        /// </summary>
        float gaugeBigRotation, gaugeSmallBlueRotation, gaugeSmallRedRotation1, gaugeSmallRedRotation2;
        bool gaugeBigUp, gaugeSmallBlueUp, gaugeSmallRedUp1, gaugeSmallRedUp2;

        Texture2D logoTx, bodyTx, beltTopTx, beltBottomTx, ledBlueTx;
        Vector2 logoPos, bodyPos, beltTopPos, beltBottomPos;
        Vector2 beltTopInitPos, beltBottomInitPos;
        Vector2 beltSpeed;
        Vector2 ledBluePos;
        /// <summary>
        /// Current drawn height of the LED texture. Draw shrinks it every call and refills it when
        /// it gets small.
        /// </summary>
        float ledY;

        Texture2D circRedTx, circYellowTx, circGreenTx;

        /// <summary>
        /// Current frame into wheelsRect for each wheel set. Both advance together and wrap at 10.
        /// </summary>
        int blueWheelIndex = 0, redWheelIndex = 0;

        /// <summary>
        /// Time between wheel frame changes. At 0.05 s, the 10 frames cycle about every 0.5 s.
        /// </summary>
        float rotateTimer = 0f, rotateTime = 0.05f;
        /// <summary>
        /// Seconds the opening logo stays fully opaque before introAlpha starts to fall.
        /// </summary>
        float waitIntroTime = 1.5f, waitIntroTimer = 0f;

        /// <summary>
        /// Random thresholds of 0, 1 or 2 for each circuit light. The timers run at twice real
        /// time, so a light is re-rolled after 0 to 1 real seconds.
        /// </summary>
        float redAlphaTime, yellowAlphaTime, greenAlphaTime;
        float redAlphaTimer = 0f, yellowAlphaTimer = 0f, greenAlphaTimer = 0f;
        /// <summary>
        /// Each circuit light is either off (0) or fully on (1). Draw multiplies Color.White by
        /// this value.
        /// </summary>
        int redAlpha, yellowAlpha, greenAlpha;

        /// <summary>
        /// Exit sequence: skipWasEntered starts the fade to the blue background. exitBool is set
        /// once exitAlpha reaches 1, and on the next Update it switches the game state.
        /// </summary>
        bool skipWasEntered = false;
        bool waitPassedBool = false;
        bool startedBgSong = false;
        bool exitBool = false;
        /// <summary>
        /// Overlay opacities: exitAlpha fades the blue background in over the scene, and introAlpha
        /// fades the opening logo out.
        /// </summary>
        float exitAlpha = 0f;
        float introAlpha = 1f;

        /// <summary>
        /// Initialize is called here, so all content is loaded and the song starts as soon as the
        /// state is constructed.
        /// </summary>
        public IntroState(TrivGame game, SpriteBatch spriteBatch)
            : base(game, spriteBatch)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the song, fonts and textures, then seeds every animation. Positions that depend on
        /// texture sizes or Game.Resolution must be computed after those loads. The song starts
        /// here with looping on, and Reset restarts it.
        /// </summary>
        public override void Initialize()
        {
            forest = Game.Content.Load<Song>("textures/intro/forest");
            MediaPlayer.Play(forest);
            MediaPlayer.IsRepeating = true;
            font = Game.Content.Load<SpriteFont>("fonts/SubtitleSmall");
            lcdFt = Game.Content.Load<SpriteFont>("fonts/lcd");

            aTx = Game.Content.Load<Texture2D>("textures/buttons/buttonOn_A");
            bTx = Game.Content.Load<Texture2D>("textures/buttons/buttonOn_B");

            blueSkyTx = Game.Content.Load<Texture2D>("textures/intro/bg");
            bkBlackTx = Game.Content.Load<Texture2D>("textures/intro/bk_black");
            bkBlueTx = Game.Content.Load<Texture2D>("textures/background");
            bkWhiteTx = Game.Content.Load<Texture2D>("textures/intro/bk_white");

            DAlogoTx = Game.Content.Load<Texture2D>("textures/intro/DA-Logo-02");

            logoTx = Game.Content.Load<Texture2D>("textures/intro/logo");
            bodyTx = Game.Content.Load<Texture2D>("textures/intro/body");
            beltTopTx = Game.Content.Load<Texture2D>("textures/intro/belt-top");
            beltBottomTx = Game.Content.Load<Texture2D>("textures/intro/belt-bottom");
            ledBlueTx = Game.Content.Load<Texture2D>("textures/intro/ledblue");

            frameTopRedTx = Game.Content.Load<Texture2D>("textures/intro/frame_wheel_red1");
            frameBottomRedTx = Game.Content.Load<Texture2D>("textures/intro/frame_wheel_red2");
            frameTopBlueTx = Game.Content.Load<Texture2D>("textures/intro/frame_wheel_blue1");
            frameBottomBlueTx = Game.Content.Load<Texture2D>("textures/intro/frame_wheel_blue2");

            gaugeBigTx = Game.Content.Load<Texture2D>("textures/intro/gauge-big");
            gaugeSmallBlueTx = Game.Content.Load<Texture2D>("textures/intro/gauge-small-blue");
            gaugeSmallRedTx = Game.Content.Load<Texture2D>("textures/intro/gauge-small-red");

            cloudTx = Game.Content.Load<Texture2D>("textures/intro/cloud");
            coverTx = Game.Content.Load<Texture2D>("textures/intro/gear-cover");

            circRedTx = Game.Content.Load<Texture2D>("textures/intro/circuits_red");
            circYellowTx = Game.Content.Load<Texture2D>("textures/intro/circuits_yellow");
            circGreenTx = Game.Content.Load<Texture2D>("textures/intro/circuits_green");

            // Random.Next(3) gives 0, 1 or 2. A threshold of 0 makes that light re-roll on the
            // very next LightCircuits call.
            yellowAlphaTime = random.Next(3);
            greenAlphaTime = random.Next(3);
            redAlphaTime = random.Next(3);

            a[0] = Game.Content.Load<Texture2D>("textures/intro/1a");
            a[1] = Game.Content.Load<Texture2D>("textures/intro/2a");
            a[2] = Game.Content.Load<Texture2D>("textures/intro/3a");
            a[3] = Game.Content.Load<Texture2D>("textures/intro/4a");

            b[0] = Game.Content.Load<Texture2D>("textures/intro/1b");
            b[1] = Game.Content.Load<Texture2D>("textures/intro/2b");
            b[2] = Game.Content.Load<Texture2D>("textures/intro/3b");
            b[3] = Game.Content.Load<Texture2D>("textures/intro/4b");

            int c = 0;
            while(c<4)
            {
                // Each a sprite starts one full height above the top edge, so it falls into view.
                // Its x is half its own width.
                aInitPosition[c] = aPosition[c] = new Vector2(a[c].Width / 2, -a[c].Height);
                bInitPosition[c] = bPosition[c] = new Vector2(450, 475);

                aCloudPosition[c] = aCloudInitialPosition[c] =  new Vector2(320, 300);
                bCloudPosition[c] = bCloudInitialPosition[c] = new Vector2(690, 240);

                // Next(5)/10f gives 0.0 to 0.4, so the cap is 0.5 to 0.9. For example, Next
                // returning 3 gives a cap of 0.8.
                bCloudRandomScale[c] = 0.5f + random.Next(5) / 10f;
                aCloudRandomScale[c] = 0.5f + random.Next(5) / 10f; 
                c++;

            }
            // Only slot 0 of each chain starts active. The other slots are switched on by the
            // hand-offs in MoveGoods and MoveClouds.
            aMove[0] = true;
            aCloudMove[0] = true;
            bCloudMove[0] = true;

            // 5 - Next(10) gives 5 down to -4. For example, a roll of 7 gives wind -2, and clouds
            // drift right by 0.2 px per frame.
            wind = 5 - random.Next(10);
            blueWheelsTx = Game.Content.Load<Texture2D>("textures/intro/wheels-1") ;
            redWheelsTx = Game.Content.Load<Texture2D>("textures/intro/wheels-2");

            // Frame c occupies rows c*61 to c*61+60 of the sheet. Frame 3, for example, is the
            // rectangle (0,183,61,61).
            wheelsRect = new Rectangle[10];
            c = 0;
            while(c<wheelsRect.Length)
            {
                wheelsRect[c] = new Rectangle(0,c*61,61,61);
                c++;
            }

            // The LED starts at its full texture height.
            ledY = ledBlueTx.Height;

            // The top belt starts one texture width off the left edge and moves right. The bottom
            // belt starts at the right edge and moves left. Update snaps each back to these
            // positions once it has travelled past the far side.
            beltTopInitPos = new Vector2(-beltTopTx.Width, 550f);
            beltBottomInitPos = new Vector2(Game.Resolution.X, 600f);
            beltTopPos = beltTopInitPos;
            beltBottomPos = beltBottomInitPos;
            // Shared per-frame horizontal step for the belts, the sprites riding them and the
            // credits. It is not scaled by elapsed time.
            beltSpeed = new Vector2(0.6299f, 0f);
            ledBluePos = new Vector2(565f,465f);

            backgroundRct = new Rectangle(0, 0, Game.Resolution.X, Game.Resolution.Y); 

            logoPos = new Vector2(120f, 30f);
            bodyPos = new Vector2((Game.Resolution.X-bodyTx.Width)/2+50, 250f);

            creditsSt[0] = "Graphics: Stock Exchange (Stock.XCHNG) www.sxc.hu";
            creditsSt[1] = "Additional Sounds: Freesound www.freesound.org";

            creditsPos[0] = new Vector2(Game.Resolution.X, Game.Resolution.Y-150);
            // The second line starts 50 px after the end of the first, so the two follow each
            // other across the screen.
            creditsPos[1] = new Vector2(Game.Resolution.X + lcdFt.MeasureString(creditsSt[0]).X + 50, Game.Resolution.Y - 150);

            base.Initialize();
        }

        /// <summary>
        /// Moves each needle by its angular speed times elapsed seconds, and flips direction once
        /// it passes a bound. The big needle swings between 0 and 20 rad at 3.4 rad/s. Because
        /// every Up flag starts false, each needle first steps slightly downward and then turns
        /// around.
        /// </summary>
        void RotateGauges(GameTime gameTime)
        {
            if(gaugeBigUp==true)
                gaugeBigRotation += 3.4f * (float)gameTime.ElapsedGameTime.TotalSeconds;
            else
                gaugeBigRotation -= 3.4f * (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The bound test comes after the move, so an angle can overshoot a bound by one step
            // before it reverses.
            if (gaugeBigRotation > 20f)
                gaugeBigUp = false;
            else if (gaugeBigRotation < 0f)
                gaugeBigUp = true;

            if (gaugeSmallBlueUp == true)
                gaugeSmallBlueRotation += 3.2f * (float)gameTime.ElapsedGameTime.TotalSeconds;
            else
                gaugeSmallBlueRotation -= 3.2f * (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The blue needle swings between 5 and 15 rad. Starting from 0, it climbs into that
            // range before it starts bouncing.
            if (gaugeSmallBlueRotation > 15f)
                gaugeSmallBlueUp = false;
            else if (gaugeSmallBlueRotation < 5f)
                gaugeSmallBlueUp = true;

            if (gaugeSmallRedUp1 == true)
                gaugeSmallRedRotation1 += 3.3f * (float)gameTime.ElapsedGameTime.TotalSeconds;
            else
                gaugeSmallRedRotation1 -= 3.3f * (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (gaugeSmallRedRotation1 > 15f)
                gaugeSmallRedUp1 = false;
            else if (gaugeSmallRedRotation1 < 5f)
                gaugeSmallRedUp1 = true;

            // The second red needle rises at 3.5 rad/s but falls at 3.1 rad/s, between 3 and 25
            // rad. Its two halves of a swing therefore take different times.
            if (gaugeSmallRedUp2 == true)
                gaugeSmallRedRotation2 += 3.5f * (float)gameTime.ElapsedGameTime.TotalSeconds;
            else
                gaugeSmallRedRotation2 -= 3.1f * (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (gaugeSmallRedRotation2 > 25f)
                gaugeSmallRedUp2 = false;
            else if (gaugeSmallRedRotation2 < 3f)
                gaugeSmallRedUp2 = true;

        }

        /// <summary>
        /// Advances the a and b sprites by fixed per-frame steps. An a sprite falls 2 px per frame
        /// to y 475, then rides right by beltSpeed until x 450. Meanwhile it keeps enabling the
        /// next slot (wrapping 3 to 0), so the next sprite falls while this one rides. When it
        /// arrives at 450 it resets, and its b partner is started from (450,475).
        /// </summary>
        void MoveGoods()
        {
            int c = 0;
            while (c < 4)
            {
                if (aMove[c]==true)
                {
                    // Fading only happens while y is between 150 and 250. At 2 px per frame that
                    // is about 50 frames, and 50 × 0.02 reaches exactly 1, so the sprite is fully
                    // opaque before it lands.
                    if (aPosition[c].Y > 150 && aPosition[c].Y < 250)
                    {
                        alpha[c] += 0.02f;
                        alpha[c] = MathHelper.Clamp(alpha[c], 0f, 1f);
                    }
                    // Items fall 2 pixels per frame until y reaches 475, then ride the belt at the
                    // speed of beltSpeed until x reaches 450.
                    if (aPosition[c].Y < 475)
                        aPosition[c].Y += 2;
                    else if (aPosition[c].X < 450)
                    {
                        // Setting the next flag happens on every riding frame. Setting it again
                        // does nothing, so the next sprite starts on the first riding frame.
                        aPosition[c].X += beltSpeed.X;
                        if (c == 3)
                            aMove[0] = true;
                        else
                            aMove[c + 1] = true;
                    }
                    else
                    {
                        // Recycles the a sprite back above the screen with alpha 0, then passes
                        // the motion on to b[c].
                        alpha[c] = 0f;
                        aMove[c] = false;
                        aPosition[c] = aInitPosition[c];
                        bMove[c] = true;
                    }
                }

                // The b sprite slides right until its x reaches the screen width, then returns to
                // (450,475) and stops. Draw still renders it there while it is idle.
                if (bMove[c] == true)
                {
                    if (bPosition[c].X < Game.Resolution.X)
                    {
                        bPosition[c].X += beltSpeed.X;
                    }
                    else
                    {
                        bPosition[c] = bInitPosition[c];
                        bMove[c] = false;
                    }
                }
                c++;
            }
        }

        /// <summary>
        /// Each active cloud rises 0.5 px per frame and drifts by wind/10. It fades and grows in
        /// while y is above 50, then fades out above that line. Once it has climbed one full
        /// texture height past the top edge, it is recycled and the next slot in its chain starts,
        /// with a fresh scale cap. The shared wind is re-rolled at each recycle.
        /// </summary>
        void MoveClouds(GameTime gameTime)
        {
            int c = 0;
            while (c < 4)
            {
                if (aCloudMove[c] == true)
                {
                    if (aCloudPosition[c].Y > -cloudTx.Height)
                    {
                        // Subtracting moves the cloud up (y falls by 0.5) and sideways by
                        // -wind/10.
                        aCloudPosition[c] -= new Vector2(wind / 10f, 0.5f);
                    }
                    else
                    {
                        // Clears scale and alpha so the cloud reappears invisible at its start
                        // point when its turn comes again.
                        aCloudScale[c] = 0f;
                        aCloudMove[c] = false;
                        aCloudAlpha[c] = 0f;
                        aCloudPosition[c] = aCloudInitialPosition[c];
                        // Hand-off wraps from slot 3 back to slot 0, so each chain cycles through
                        // its four slots forever.
                        if (c == 3)
                        {
                            aCloudMove[0] = true;
                            aCloudRandomScale[0] = 0.5f + random.Next(5) / 10f;
                        }
                        else
                        {
                            aCloudMove[c + 1] = true;
                            aCloudRandomScale[c + 1] = 0.5f + random.Next(5) / 10f;
                        }
                        wind = 5 - random.Next(10);
                    }

                    // This check runs even on the frame the cloud was just recycled. That frame's
                    // reset start position (y 300) passes it, so the cleared values tick up once.
                    if (aCloudPosition[c].Y > 50f)
                    {
                        aCloudAlpha[c] += 0.02f;
                        aCloudAlpha[c] = MathHelper.Clamp(aCloudAlpha[c], 0f, 1f);
                        aCloudScale[c] += 0.01f;
                        aCloudScale[c] = MathHelper.Clamp(aCloudScale[c], 0f, aCloudRandomScale[c]);
                    }
                    else
                    {
                        // Above y 50, the cloud fades out at half its fade-in rate and keeps its
                        // current scale.
                        aCloudAlpha[c] -= 0.01f;
                        aCloudAlpha[c] = MathHelper.Clamp(aCloudAlpha[c], 0f, 1f);
                    }
                }
                if (bCloudMove[c] == true)
                {
                    if (bCloudPosition[c].Y > -cloudTx.Height)
                    {

                        bCloudPosition[c] -= new Vector2(wind / 10f, 0.5f);
                    }
                    else
                    {
                        bCloudScale[c] = 0f;
                        bCloudMove[c] = false;
                        bCloudAlpha[c] = 0f;
                        bCloudPosition[c] = bCloudInitialPosition[c];
                        if (c == 3)
                        {
                            bCloudMove[0] = true;
                            bCloudRandomScale[0] = 0.5f + random.Next(5) / 10f;
                        }
                        else
                        {
                            bCloudMove[c + 1] = true;
                            bCloudRandomScale[c + 1] = 0.5f + random.Next(5) / 10f;
                        }
                        wind = 5 - random.Next(10);
                    }

                    if (bCloudPosition[c].Y > 50f)
                    {
                        bCloudAlpha[c] += 0.02f;
                        bCloudAlpha[c] = MathHelper.Clamp(bCloudAlpha[c], 0f, 1f);
                        bCloudScale[c] += 0.01f;
                        bCloudScale[c] = MathHelper.Clamp(bCloudScale[c], 0f, bCloudRandomScale[c]);
                    }
                    else
                    {
                        bCloudAlpha[c] -= 0.01f;
                        bCloudAlpha[c] = MathHelper.Clamp(bCloudAlpha[c], 0f, 1f);
                    }
                }
                c++;
            }
        }

        
        /// <summary>
        /// Re-rolls each circuit light on or off at random intervals. The timers advance at twice
        /// real time and are compared against random 0–2 thresholds.
        /// </summary>
        void LightCircuits(GameTime gameTime)
        {
            greenAlphaTimer += 2f*(float)gameTime.ElapsedGameTime.TotalSeconds;
            redAlphaTimer += 2f * (float)gameTime.ElapsedGameTime.TotalSeconds;
            yellowAlphaTimer += 2f * (float)gameTime.ElapsedGameTime.TotalSeconds;

            // On expiry a light gets a new state (0 or 1) and a new threshold, and its timer
            // restarts.
            if(greenAlphaTimer>greenAlphaTime)
            {
                greenAlpha = random.Next(2);
                greenAlphaTime = random.Next(3);
                greenAlphaTimer = 0f;
            }

            if(redAlphaTimer>redAlphaTime)
            {
                redAlpha = random.Next(2);
                redAlphaTime = random.Next(3);
                redAlphaTimer = 0f;
            }
            if(yellowAlphaTimer>yellowAlphaTime)
            {
                yellowAlpha = random.Next(2);
                yellowAlphaTime = random.Next(3);
                yellowAlphaTimer = 0f;
            }

            // If every light is off, all three are rolled once more. This can still leave all
            // three off (1 in 8), and then they stay dark until the next expiry.
            if(yellowAlpha==0 && greenAlpha==0 && redAlpha == 0)
            {
                greenAlpha = random.Next(2);
                redAlpha = random.Next(2);
                yellowAlpha = random.Next(2);
            }
        }
        /// <summary>
        /// Runs the whole scene every frame: sprites, clouds, gauges, circuits, belts, credits and
        /// wheels. It then handles the exit and intro fades and reads input. The state switch
        /// checked at the top of the exit logic uses the flag set on an earlier frame, so Splash is
        /// entered one Update after the fade completes.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            MoveGoods();
            MoveClouds(gameTime);
            RotateGauges(gameTime);

            LightCircuits(gameTime);
            // The two belts scroll in opposite directions at the same speed, and each is snapped
            // back to its start once it has fully crossed the screen.
            beltTopPos += beltSpeed;
            beltBottomPos -= beltSpeed;
            if (beltTopPos.X > Game.Resolution.X)
                beltTopPos = beltTopInitPos;

            if (beltBottomPos.X < -beltBottomTx.Width)
                beltBottomPos = beltBottomInitPos;

            // Both credit lines move left. A line that has fully left the screen waits until the
            // other line's right edge is more than 50 px inside the right edge, then jumps back to
            // the right edge. This keeps a gap between the two lines.
            int c = 0;
            while (c < 2)
            {
                creditsPos[c] -= beltSpeed;
                if (creditsPos[c].X < -lcdFt.MeasureString(creditsSt[c]).X)
                {
                    // If the other line is still too close to the right edge, nothing happens
                    // here. This line just keeps drifting further left until the test passes on a
                    // later frame.
                    if (c == 0 && creditsPos[1].X + lcdFt.MeasureString(creditsSt[1]).X < Game.Resolution.X - 50)
                    {
                        creditsPos[c].X = Game.Resolution.X;
                    }
                    else if (c == 1 && creditsPos[0].X + lcdFt.MeasureString(creditsSt[0]).X < Game.Resolution.X - 50)
                    {
                        creditsPos[c].X = Game.Resolution.X;
                    }
                }
                c++;
            }

            if (!startedBgSong)
            {
                startedBgSong = true;
            }

            // Accumulates real time and steps both wheel frames together once more than 0.05 s has
            // built up. The leftover time is discarded when the timer resets.
            rotateTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (rotateTimer > rotateTime)
            {
                blueWheelIndex++;
                if (blueWheelIndex >= wheelsRect.Length)
                    blueWheelIndex = 0;
                redWheelIndex++;
                if (redWheelIndex >= wheelsRect.Length)
                    redWheelIndex = 0;
                rotateTimer = 0f;
            }

            // Stays true after it is set, so the state assignment and MediaPlayer.Stop repeat on
            // every Update this component receives until Reset clears the flag.
            if(exitBool)
            {
                Game.GameState = TrivGame.GameStateEnum.Splash;
                MediaPlayer.Stop();
            }
            // Exit fade: 0.4 per second takes about 2.5 s to go from 0 to 1. On the frame after it
            // is full, exitBool is raised and skipWasEntered is cleared.
            if(skipWasEntered)
            {
                if(exitAlpha<1f)
                {
                    exitAlpha += 0.4f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    exitAlpha = MathHelper.Clamp(exitAlpha, 0f, 1f);
                }
                else
                {
                    exitBool = true;
                    skipWasEntered = false;
                }
            }
            // The opening logo stays fully opaque for 1.5 s, then fades at 0.4 per second,
            // reaching 0 about 2.5 s later. waitPassedBool stays true after that.
            if(!waitPassedBool)
            {
                waitIntroTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if(waitIntroTimer>waitIntroTime)
                {
                    waitIntroTimer = 0f;
                    waitPassedBool = true;
                }
            }
            else
            {
                if(introAlpha>0f)
                {
                    introAlpha -= 0.4f * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    introAlpha = MathHelper.Clamp(introAlpha, 0f, 1f);
                }
            }
            // Input is read only while no exit fade is running. Every connected pad of the four is
            // checked.
            if(skipWasEntered==false)
            {
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                {
                    GamePadState gamePadState = GamePad.GetState(i);
                    if(gamePadState.IsConnected)
                    {
                        // A or Start starts the exit fade and plays the button sound. B, checked
                        // only when neither of those is down, quits the game at once.
                        if(gamePadState.IsButtonDown(Buttons.A)||gamePadState.IsButtonDown(Buttons.Start))
                        {
                            skipWasEntered = true;
                            Game.PlaySound("button-press");
                        }
                        else if(gamePadState.Buttons.B==ButtonState.Pressed)
                            Game.Exit();
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws back to front: sky, sprites, logo, wheels, belts, credits, wheel frames, body and
        /// controls, circuits, clouds, gauges, LED, then the blue exit overlay and the opening
        /// logo. Draw also changes ledY, so the LED animation advances once per Draw call.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch.Draw(blueSkyTx, backgroundRct, Color.White);

            int c = 0;
            while (c < 4)
            {
                // An a sprite is skipped until it is below y 150, where its fade begins.
                if (aPosition[c].Y > 150f)
                    SpriteBatch.Draw(a[c], aPosition[c], Color.White * alpha[c]);
                SpriteBatch.Draw(b[c], bPosition[c], Color.White);
                c++;
            }

            SpriteBatch.Draw(logoTx, logoPos, Color.White);

            // Copies of the belt origins, used to tile outward in both directions without changing
            // the stored positions.
            Vector2 topPos = beltTopPos;
            Vector2 bottomPos = beltBottomPos;
            Vector2 topBackPos = beltTopPos;
            Vector2 bottomBackPos = beltBottomPos;

            c = 0;
            while(c<3)
            {
                // Three wheels per color, 100 px apart, each drawn at 61x61 with the current sheet
                // frame.
                SpriteBatch.Draw(blueWheelsTx, new Rectangle(125+100*c,550,61,61), wheelsRect[blueWheelIndex], Color.White);
                SpriteBatch.Draw(redWheelsTx, new Rectangle(640 + 100 * c, 550, 61, 61), wheelsRect[redWheelIndex], Color.White);
                c++;
            }

            SpriteBatch.Draw(bkBlackTx, new Rectangle(0, Game.Resolution.Y - 155, Game.Resolution.X, 30), Color.Black);

            // Thirty tiles are drawn forward and thirty backward from each belt origin. Wherever
            // the origin has scrolled, the belt therefore covers a wide span on both sides of it.
            c = 0;
            while (c < 30)
            {
                SpriteBatch.Draw(beltTopTx, topPos, Color.White);
                SpriteBatch.Draw(beltBottomTx, bottomPos, Color.White);
                topPos.X += beltTopTx.Width;
                bottomPos.X -= beltBottomTx.Width;
                SpriteBatch.Draw(beltTopTx, topBackPos, Color.White);
                SpriteBatch.Draw(beltBottomTx, bottomBackPos, Color.White);
                topBackPos.X -= beltTopTx.Width;
                bottomBackPos.X += beltBottomTx.Width;
                c++;
            }

            c = 0;
            while (c < 2)
            {
                SpriteBatch.DrawString(lcdFt, creditsSt[c], creditsPos[c], Color.Yellow);
                c++;
            }

            c = 0;
            while (c < 3)
            {
                // Wheel frames are offset 7 px right of each wheel. The bottom texture is drawn at
                // y 545 and the top texture at y 600.
                SpriteBatch.Draw(frameBottomRedTx, new Vector2(125 + 100 * c+7, 545), Color.White);
                SpriteBatch.Draw(frameTopRedTx, new Vector2(125+100*c+7, 600), Color.White);

                SpriteBatch.Draw(frameBottomBlueTx, new Vector2(640 + 100 * c+7, 545), Color.White);
                SpriteBatch.Draw(frameTopBlueTx, new Vector2(640 + 100 * c+7, 600), Color.White);
                c++;
            }

            SpriteBatch.Draw(bodyTx, bodyPos, Color.White);
            SpriteBatch.Draw(aTx,new Rectangle(Game.Resolution.X-355,Game.Resolution.Y-105,aTx.Width/2,aTx.Height/2),Color.White);
            SpriteBatch.Draw(bTx,new Rectangle(310,Game.Resolution.Y-105,bTx.Width/2,bTx.Height/2),Color.White);
            SpriteBatch.DrawString(font, "Enter", new Vector2(Game.Resolution.X - 300, Game.Resolution.Y - 100), Color.DarkGreen);
            SpriteBatch.DrawString(font,"Exit",new Vector2(250,Game.Resolution.Y-100),Color.DarkRed);
            // All three circuit overlays share one position relative to the body. Their 0-or-1
            // alphas show or hide each one, and the cover is drawn on top.
            SpriteBatch.Draw(circGreenTx, bodyPos + new Vector2(184, 260), Color.White*greenAlpha);
            SpriteBatch.Draw(circRedTx, bodyPos + new Vector2(184, 260), Color.White*redAlpha);
            SpriteBatch.Draw(circYellowTx, bodyPos + new Vector2(184, 260), Color.White*yellowAlpha);
            SpriteBatch.Draw(coverTx, bodyPos + new Vector2(182, 281), Color.White);

            c = 0;
            while(c<4)
            {
                if(aCloudMove[c]==true)
                {
                    // The position plus half the texture size, combined with a half-size origin,
                    // makes each cloud scale about its center. Its top-left stays where the stored
                    // position points.
                    SpriteBatch.Draw(cloudTx, aCloudPosition[c] + new Vector2(cloudTx.Width / 2, cloudTx.Height / 2), new Rectangle(0, 0, cloudTx.Width, cloudTx.Height), Color.White * aCloudAlpha[c], 0, new Vector2(cloudTx.Width / 2, cloudTx.Height / 2), aCloudScale[c], SpriteEffects.None, 1);
                }
                if (bCloudMove[c] == true)
                {
                    SpriteBatch.Draw(cloudTx, bCloudPosition[c] + new Vector2(cloudTx.Width / 2, cloudTx.Height / 2), new Rectangle(0, 0, cloudTx.Width, cloudTx.Height), Color.White * bCloudAlpha[c], 0, new Vector2(cloudTx.Width / 2, cloudTx.Height / 2), bCloudScale[c], SpriteEffects.None, 1);
                }
                c++;
            }
            // Each needle uses the same center-origin pattern as the clouds, so it rotates about
            // its own middle. Two pairs of small red needles share the Rotation1 and Rotation2
            // angles and move in step.
            SpriteBatch.Draw(gaugeBigTx, bodyPos + new Vector2(243, 172) + new Vector2(gaugeBigTx.Width / 2, gaugeBigTx.Height / 2), new Rectangle(0, 0, gaugeBigTx.Width, gaugeBigTx.Height), Color.White, gaugeBigRotation, new Vector2(gaugeBigTx.Width / 2, gaugeBigTx.Height / 2), 1f, SpriteEffects.None, 1);
            SpriteBatch.Draw(gaugeSmallBlueTx, bodyPos + new Vector2(210, 180) + new Vector2(gaugeSmallBlueTx.Width / 2, gaugeSmallBlueTx.Height / 2), new Rectangle(0, 0, gaugeSmallBlueTx.Width, gaugeSmallBlueTx.Height), Color.White, gaugeSmallBlueRotation, new Vector2(gaugeSmallBlueTx.Width / 2, gaugeSmallBlueTx.Height / 2), 1f, SpriteEffects.None, 1);
            SpriteBatch.Draw(gaugeSmallRedTx, bodyPos + new Vector2(143, 220) + new Vector2(gaugeSmallRedTx.Width / 2, gaugeSmallRedTx.Height / 2), new Rectangle(0, 0, gaugeSmallRedTx.Width, gaugeSmallRedTx.Height), Color.White, gaugeSmallRedRotation1, new Vector2(gaugeSmallRedTx.Width / 2, gaugeSmallRedTx.Height / 2), 1f, SpriteEffects.None, 1);
            SpriteBatch.Draw(gaugeSmallRedTx, bodyPos + new Vector2(170, 220) + new Vector2(gaugeSmallRedTx.Width / 2, gaugeSmallRedTx.Height / 2), new Rectangle(0, 0, gaugeSmallRedTx.Width, gaugeSmallRedTx.Height), Color.White, gaugeSmallRedRotation2, new Vector2(gaugeSmallRedTx.Width / 2, gaugeSmallRedTx.Height / 2), 1f, SpriteEffects.None, 1);
            SpriteBatch.Draw(gaugeSmallRedTx, bodyPos + new Vector2(369, 123) + new Vector2(gaugeSmallRedTx.Width / 2, gaugeSmallRedTx.Height / 2), new Rectangle(0, 0, gaugeSmallRedTx.Width, gaugeSmallRedTx.Height), Color.White, gaugeSmallRedRotation1, new Vector2(gaugeSmallRedTx.Width / 2, gaugeSmallRedTx.Height / 2), 1f, SpriteEffects.None, 1);
            SpriteBatch.Draw(gaugeSmallRedTx, bodyPos + new Vector2(369, 150) + new Vector2(gaugeSmallRedTx.Width / 2, gaugeSmallRedTx.Height / 2), new Rectangle(0, 0, gaugeSmallRedTx.Width, gaugeSmallRedTx.Height), Color.White, gaugeSmallRedRotation2, new Vector2(gaugeSmallRedTx.Width / 2, gaugeSmallRedTx.Height / 2), 1f, SpriteEffects.None, 1);

            // The destination height is ledY while the full texture is used as the source. The LED
            // is therefore squashed from the top down by 0.1 px per Draw until it is about 1 px
            // tall, then snaps back to full height.
            Rectangle rect = new Rectangle((int)ledBluePos.X, (int)ledBluePos.Y, ledBlueTx.Width, (int)ledY);
            if (ledY > 1f)
                ledY -= 0.1f;
            else
                ledY = ledBlueTx.Height;

            SpriteBatch.Draw(ledBlueTx, rect, Color.White);

            // With exitAlpha at 0 this overlay is invisible. As it reaches 1, it fully covers the
            // scene before the state switch.
            SpriteBatch.Draw(bkBlueTx, backgroundRct, Color.White * exitAlpha);

            // The opening logo covers the whole screen and is skipped once fully faded.
            if(introAlpha>0f)
            {
                SpriteBatch.Draw(DAlogoTx, backgroundRct, Color.White * introAlpha);
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// Restarts the looping song and rewinds fades, belts, wheel frames, timers and flags so
        /// the intro replays from the logo hold. Sprite, cloud, gauge, circuit and credit positions
        /// are not touched and continue from where they were.
        /// </summary>
        public override void Reset()
        {
            MediaPlayer.Stop();
            MediaPlayer.Play(forest);
            MediaPlayer.IsRepeating = true;
            introAlpha = 1f;
            exitAlpha = 0f;
            beltTopPos = beltTopInitPos;
            beltBottomPos = beltBottomInitPos;
            blueWheelIndex = 0;
            redWheelIndex = 0;
            skipWasEntered = false;
            startedBgSong = false;
            waitPassedBool = false;
            exitBool = false;
            waitIntroTimer = 0f;
        }
    }
}

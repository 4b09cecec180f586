/*
 * Runs the game page. A name form leads to a title animation and then to the main menu, whose
 * labels open the controls, description and statistics views or start a round in a Farseer physics
 * simulation. During a round, the per-tick TimerLoop handler places the ball, colours it for a
 * randomly chosen target, and checks whether the ball has come to rest on one of five target
 * points. Resting on the right point scores, and resting on any other point ends the round. Clicks
 * on the play area move the obstacle ball at a cost of five points. Best-result bounds and
 * statistics arrive asynchronously from a game service client that is created once the title
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.IO;
using FarseerGames.FarseerPhysics.Mathematics;
using Spritehand.FarseerHelper;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics;
using System.Net.NetworkInformation;


namespace Obstacleball
{
    public partial class Page : UserControl
    {
        /// <summary>
        /// Gradient pair per target, indexed by curTask: element 0 feeds StartBallColor and element
        /// 1 feeds EndBallColor. It is filled in RegisterButton_Click, so it stays empty until a
        /// name is registered.
        /// </summary>
        private Color[][] ballColors = new Color[5][];
        /// <summary>
        /// The point at index i belongs to target i, and only a ball resting on the point at the
        /// curTask index scores.
        /// </summary>
        private Vector2[] targetBascketPoints = new Vector2[5];
        /// <summary>
        /// Index of the target the current ball must land on, from 0 to 4; it is picked at random
        /// whenever a ball is placed.
        /// </summary>
        private int curTask = 3;
        /// <summary>
        /// True before the first round and after every lost round, so the next tick places and
        /// configures a fresh ball.
        /// </summary>
        private bool newGame = true;
        private string name = String.Empty;
        /// <summary>
        /// Set when a scoring ball is respawned, so the next tick recolours it for the new curTask.
        /// </summary>
        private bool nextBall;

        private ObstacleBallControlsView controlView;
        private ObstacleBallDescView descView;
        private DGTitle dgTitle;
        private ObstacleBallMainMenu mainMenu;
        private ObstacleBallStatisticsView statView;
        private NewUserForm newUserView;
        private PhysicsController physicsController;
        private GameService.GameHostServiceClient client;
        /// <summary>
        /// Lowest and highest entries of the best-results boundary. Both are zeroed at the end of
        /// each round and stay zero if the boundary request fails.
        /// </summary>
        private int minBestResult;
        private int maxBestResult;
        

        public Page()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(Page_Loaded);
            
        }



        /// <summary>
        /// Shows the name form first and loads the embedded soundtrack into the Sound element.
        /// </summary>
        void Page_Loaded(object sender, RoutedEventArgs e)
        {
            newUserView = new NewUserForm();
            LayoutRoot.Children.Add(newUserView);
            newUserView.RegisterButton.Click +=new RoutedEventHandler(RegisterButton_Click);
            newUserView.NameTextBox.Focus();
            newUserView.AdvertisingStoryBoard.Begin();
           
            // The resource name must match the embedded file's manifest name, otherwise
            // GetManifestResourceStream returns null.
            System.IO.Stream stream =
                System.Reflection.Assembly.GetExecutingAssembly().
                    GetManifestResourceStream("Obstacleball.Sound1.mp3");
            Sound.SetSource(stream);
        }

        void RegisterButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty name leaves the form on screen, so nothing else starts until a name is
            // entered.
            if (!newUserView.NameTextBox.Text.Equals(String.Empty))
            {
                name = newUserView.NameTextBox.Text;
                LayoutRoot.Children.Remove(newUserView);
                dgTitle = new DGTitle();
                dgTitle.titleStoryboard.Completed += new EventHandler(titleStoryboard_Completed);
                LayoutRoot.Children.Add(dgTitle);

                // The colour and target tables are filled here, before the title leads to the
                // menu, so they are ready when the first round starts.
                ballColors[0] = new Color[2];
                ballColors[0][0] = Color.FromArgb(0xff, 0x00, 0x25, 0x77);
                ballColors[0][1] = Color.FromArgb(0xff, 0x80, 0xa8, 0xff);

                ballColors[1] = new Color[2];
                ballColors[1][0] = Color.FromArgb(0xff, 0x92, 0x05, 0x01);
                ballColors[1][1] = Color.FromArgb(0xff, 0xff, 0x75, 0x71);

                ballColors[2] = new Color[2];
                ballColors[2][0] = Color.FromArgb(0xff, 0x0c, 0x65, 0x00);
                ballColors[2][1] = Color.FromArgb(0xff, 0x55, 0xff, 0x40);

                ballColors[3] = new Color[3];
                ballColors[3][0] = Color.FromArgb(0xff, 0x77, 0x85, 0x00);
                ballColors[3][1] = Color.FromArgb(0xff, 0xf1, 0xff, 0x75);

                ballColors[4] = new Color[4];
                ballColors[4][0] = Color.FromArgb(0xff, 0x74, 0x00, 0x77);
                ballColors[4][1] = Color.FromArgb(0xff, 0xfc, 0x6f, 0xff);


                // All targets share y = 450 and are spaced 108 to 112 units apart along x, with
                // index 0 at the largest x.
                targetBascketPoints[0] = new Vector2(556, 450);
                targetBascketPoints[1] = new Vector2(444, 450);
                targetBascketPoints[2] = new Vector2(336, 450);
                targetBascketPoints[3] = new Vector2(228, 450);
                targetBascketPoints[4] = new Vector2(120, 450);


               
            }


        }

        /// <summary>
        /// Runs once the title animation finishes. It creates the service client and wires its
        /// completion handlers before any menu click can issue a request, then swaps the title for
        /// the main menu.
        /// </summary>
        void titleStoryboard_Completed(object sender, EventArgs e)
        {
            client = new GameService.GameHostServiceClient();
            client.GetBestResultsBoundaryCompleted += new EventHandler<GameService.GetBestResultsBoundaryCompletedEventArgs>(client_GetBestResultsBoundaryCompleted);
            client.GetBestResultsInfoCompleted += new EventHandler<GameService.GetBestResultsInfoCompletedEventArgs>(client_GetBestResultsInfoCompleted);
            mainMenu = new ObstacleBallMainMenu();
            LayoutRoot.Children.Add(mainMenu);
            mainMenu.RunLabel.MouseLeftButtonDown +=new MouseButtonEventHandler(RunLabel_MouseLeftButtonDown);
            mainMenu.ControlsLabel.MouseLeftButtonDown +=new MouseButtonEventHandler(ControlsLabel_MouseLeftButtonDown);
            mainMenu.DescLabel.MouseLeftButtonDown +=new MouseButtonEventHandler(DescLabel_MouseLeftButtonDown);
            mainMenu.StatLabel.MouseLeftButtonDown +=new MouseButtonEventHandler(StatLabel_MouseLeftButtonDown);
            LayoutRoot.Children.Remove(dgTitle);
        }

        /// <summary>
        /// On success the statistics list is filled; on error a connection message is shown. The
        /// loading indicator is hidden in both cases.
        /// </summary>
        void client_GetBestResultsInfoCompleted(object sender, GameService.GetBestResultsInfoCompletedEventArgs e)
        {
            if (e.Error == null)
                statView.resultsInfoView.ItemsSource = e.Result;
            else
                MessageBox.Show("Connection with Internet is not set or it was lost!");
            statView.downloadStatisticsInfo.Visibility = Visibility.Collapsed;
           
        }

        /// <summary>
        /// Result[0] is stored as the lower bound, and Result[1] as the upper bound, which is also
        /// shown as the best result. On error the earlier bounds are kept, and after a finished
        /// round both of those are zero.
        /// </summary>
        void client_GetBestResultsBoundaryCompleted(object sender, GameService.GetBestResultsBoundaryCompletedEventArgs e)
        {
            if (e.Error != null)
                return;
            BestScore.Text = "The best result: " + e.Result[1];
            maxBestResult = e.Result[1];
            minBestResult = e.Result[0];
            BestScore.FontFamily = this.FontFamily;
            BestScore.Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xdf, 0xdf, 0x00));
        }

        /// <summary>
        /// The view is created once and reused. Each visit shows the loading indicator and clears
        /// the old list before sending a new request, whose reply arrives in
        /// client_GetBestResultsInfoCompleted.
        /// </summary>
        void StatLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                if (statView == null)
                {
                    statView = new ObstacleBallStatisticsView();
                    statView.goMainMenuLabel.MouseLeftButtonDown += goFromStatMainMenuLabel_MouseLeftButtonDown;
                    
                }
                statView.downloadStatisticsInfo.Visibility = Visibility.Visible;
                LayoutRoot.Children.Add(statView);
                statView.resultsInfoView.ItemsSource = null;
                client.GetBestResultsInfoAsync("dg_Obstacleball");
            }
            else
                MessageBox.Show("Connection with Internet is not set or it was lost!");
        }

        /// <summary>
        /// Dims the return label before removing the view, so the label shows its normal colour the
        /// next time the view is added.
        /// </summary>
        void goFromStatMainMenuLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.statView.goMainMenuLabel.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(Colors.DarkGray));
            LayoutRoot.Children.Remove(statView);
        }

        /// <summary>
        /// Created on first use and added again on each click; the return label's handler removes
        /// it.
        /// </summary>
        void DescLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (descView == null)
            {
                descView = new ObstacleBallDescView();
                descView.goMainMenuLabel.MouseLeftButtonDown += goFromDescMainMenuLabel_MouseLeftButtonDown;
            }
            LayoutRoot.Children.Add(descView);
        }

        void goFromDescMainMenuLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.descView.goMainMenuLabel.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(Colors.DarkGray));
            LayoutRoot.Children.Remove(descView);
        }

        /// <summary>
        /// Same lazy create-and-add pattern as the description view.
        /// </summary>
        void ControlsLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (controlView == null)
            {
                controlView = new ObstacleBallControlsView();
                controlView.goMainMenuLabel.MouseLeftButtonDown += goFromControlsMainMenuLabel_MouseLeftButtonDown;
            }
            LayoutRoot.Children.Add(controlView);
            
        }

        void goFromControlsMainMenuLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.controlView.goMainMenuLabel.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(Colors.DarkGray));
            LayoutRoot.Children.Remove(controlView);
        }

        /// <summary>
        /// Starts or resumes a round. The physics controller is built and its simulation
        /// initialised only on the first run, and later runs just unpause it. The page click
        /// handler is attached here and detached when a round is lost, so attachments and removals
        /// pair up across rounds.
        /// </summary>
        void RunLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A visible SoundLine1 marks sound as on; calling Stop before Play restarts the track
            // from its beginning.
            if (SoundLine1.Visibility == Visibility.Visible)
            {
                Sound.Stop();
                Sound.Play();
            }
            
            if (physicsController == null)
            {
                physicsController = new PhysicsController();
                // These defaults apply to the whole simulation; the ball and obstacle ball get
                // their own restitution on the first tick of a round.
                physicsController.GridCellSize = 0;
                physicsController.RestitutionDefault = .3;
                physicsController.GravityVertical = 350;
                LayoutRoot.Children.Add(physicsController);
                physicsController.TimerLoop += new PhysicsController.TimerLoopHandler(physicsController_TimerLoop);
                physicsController.InitSimulation();
                    
            }
            this.mainMenu.RunLabel.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(Colors.DarkGray));
            LayoutRoot.Children.Remove(mainMenu);
            physicsController.PauseSimulation = false;
            this.MouseLeftButtonDown += new MouseButtonEventHandler(Page_MouseLeftButtonDown);
            // The bounds are requested again every round because a lost round zeroes them.
            // Failures in the call are swallowed, and the round then plays with zero bounds.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                try
                {
                    client.GetBestResultsBoundaryAsync("dg_Obstacleball");
                }
                catch { }
            }
        }

        /// <summary>
        /// Called on each physics tick. It configures a new ball when newGame is set, then tests
        /// the five target points in order. A ball counts only once it rests on a point, not while
        /// it is moving through it.
        /// </summary>
        void physicsController_TimerLoop(object source)
        {
            if (newGame)
                if (physicsController.PhysicsObjects.ContainsKey("ball"))
                {
                    Random rand = new Random();
                    // Next excludes its upper bound, so if Width were 700 the x position would
                    // fall between 100 and 599, keeping the ball at least 100 units from each edge
                    // at height 50.
                    int xPos = rand.Next(100, (int)(this.Width - 100));
                    physicsController.PhysicsObjects["ball"].BodyObject.Position = new Vector2(xPos, 50);
                    // Yields 0 to 4, which indexes both the colour table and the target points.
                    curTask = rand.Next(0, 5);
                   
                    StartBallColor.Color = ballColors[curTask][0];
                    EndBallColor.Color = ballColors[curTask][1];

                    physicsController.PhysicsObjects["ball"].BodyObject.Mass = 10;
                    // A restitution of 1 makes the ball keep its full speed on impact, while the
                    // obstacle ball keeps 0.7 of it.
                    physicsController.PhysicsObjects["ball"].GeometryObject.RestitutionCoefficient = 1;
                    physicsController.PhysicsObjects["ball"].BodyObject.ApplyForce(new Vector2(0, -10));

                    physicsController.PhysicsObjects["obstacleBall"].GeometryObject.RestitutionCoefficient = 0.7f;
                    newGame = false;

                }
            // Colours for a respawned ball are applied one tick after the score, on the tick after
            // nextBall was set below.
            if (nextBall)
            {
                StartBallColor.Color = ballColors[curTask][0];
                EndBallColor.Color = ballColors[curTask][1];
                nextBall = false;
            }
            for (int i = 0; i < 5; i++)
            {
                if (physicsController.PhysicsObjects.ContainsKey("ball"))
                    if (physicsController.PhysicsObjects["ball"].GeometryObject.Collide(targetBascketPoints[i]))
                        if (!physicsController.PhysicsObjects["ball"].BodyObject.Moves)
                        {
                            // On the right target, the ball is moved back up to a random x, a new
                            // target is chosen and 100 points are added. For example, "Score: 200"
                            // loses its 7-character "Score: " prefix to give 200, which is written
                            // back as "Score: 300".
                            if (i == curTask)
                            {
                                Random rand = new Random();
                                int xPos = rand.Next(100, (int)(this.Width - 100));
                                physicsController.PhysicsObjects["ball"].BodyObject.Position = new Vector2(xPos, 50);
                                curTask = rand.Next(0, 5);
                                nextBall = true;
                                int totalQty = Convert.ToInt32(TotalScore.Text.Substring(7));
                                totalQty += 100;
                                TotalScore.Text = String.Format("Score: {0}", totalQty.ToString());
                                TotalScore.FontFamily = this.FontFamily;
                                // The score is highlighted once it passes the upper bound fetched
                                // for this round.
                                if (totalQty > maxBestResult)
                                    TotalScore.Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xdf, 0xdf, 0x00));
                                else
                                    TotalScore.Foreground = new SolidColorBrush(Colors.LightGray);
                            }
                            else
                            {
                                // A wrong target ends the round: the simulation is paused, page
                                // clicks are detached, and newGame makes the next run place a
                                // fresh ball.
                                physicsController.PauseSimulation = true;
                                this.MouseLeftButtonDown -= new MouseButtonEventHandler(Page_MouseLeftButtonDown);
                                newGame = true;
                                Sound.Stop();
                                // The score is read before it is reset, so the final amount can be
                                // reported on the menu.
                                int result = Convert.ToInt32(TotalScore.Text.Substring(7));
                                TotalScore.Text = "Score: 0";
                                mainMenu.resultEstimation.Text = String.Format("Amount scored: {0}", result);
                                // A result is saved only when it beats the lower bound and the two
                                // bounds differ. With both bounds at zero, as after a failed
                                // boundary request, nothing is saved.
                                if ((result > minBestResult)&&(maxBestResult!=minBestResult)) {
                                    mainMenu.resultEstimation.Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xdf, 0xdf, 0x00));
                                    if (NetworkInterface.GetIsNetworkAvailable())
                                        client.SaveResultAsync(result, "dg_Obstacleball", name);
                                }
                                else
                                    mainMenu.resultEstimation.Foreground = new SolidColorBrush(Colors.Gray);
                                    
                                // Zeroing the bounds makes the next round depend on a fresh
                                // boundary request.
                                minBestResult = 0;
                                maxBestResult = 0;
                                LayoutRoot.Children.Add(mainMenu);
                            }
                        }
                        
            }
        }

        /// <summary>
        /// A click inside the play area but outside the ball moves the obstacle ball to the click
        /// point and costs 5 points. The score can go below zero, so "Score: 3" becomes "Score:
        /// -2", which the Substring(7) parse still reads.
        /// </summary>
        void Page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The play area spans x 64 to 604 and y 20 to 433 in page coordinates.
            Rect playCanvas = new Rect(64, 20, 540, 413);
            // The ball's rectangle starts 22 units left of and above its body position and takes
            // the ball element's size, so clicks that land on the ball are ignored.
            Rect ballPosition = new Rect(physicsController.PhysicsObjects["ball"].BodyObject.Position.X - 22, physicsController.PhysicsObjects["ball"].BodyObject.Position.Y - 22, ball.Width, ball.Height);
            Point clickPoint = new Point(e.GetPosition(this).X, e.GetPosition(this).Y);
            if (playCanvas.Contains(clickPoint))
            {
                if(!ballPosition.Contains(clickPoint))
                {
                    physicsController.PhysicsObjects["obstacleBall"].BodyObject.Position = new Vector2((float)e.GetPosition(this).X, (float)e.GetPosition(this).Y);
                    int totalQty = Convert.ToInt32(TotalScore.Text.Substring(7));
                    TotalScore.Text = String.Format("Score: {0}", (totalQty - 5).ToString());
                    TotalScore.FontFamily = this.FontFamily;
                    // Same highlight rule as scoring: the colour changes once the new score
                    // exceeds the upper bound.
                    if (totalQty - 5 > this.maxBestResult)
                        TotalScore.Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0xdf, 0xdf, 0x00));
                    else
                        TotalScore.Foreground = new SolidColorBrush(Colors.LightGray);
                }
            }

        }

        /// <summary>
        /// When the track ends, it is restarted only while sound is on, which keeps it looping.
        /// </summary>
        private void SoundEnded(object sender, RoutedEventArgs e)
        {
            if (SoundLine1.Visibility == Visibility.Visible)
            {
                Sound.Stop();
                Sound.Play();
            }
        }

        /// <summary>
        /// Toggles sound. Both lines visible means sound is on, so a click hides them and stops
        /// playback; otherwise it shows them and starts playback.
        /// </summary>
        private void VolumeControlMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (SoundLine1.Visibility == Visibility.Visible)
            {
                SoundLine1.Visibility = Visibility.Collapsed;
                SoundLine2.Visibility = Visibility.Collapsed;
                Sound.Stop();
                return;
            }
            SoundLine1.Visibility = Visibility.Visible;
            SoundLine2.Visibility = Visibility.Visible;
            Sound.Play();

        }
    }
}

/*
 * Shows a looping slide cue in which a circle's translate offset moves across while a line
 * geometry's end point grows after it, straight or slanted, in six directions. Each direction has
 * a start method and a stop method. Each start method builds seven new animations into that
 * direction's own storyboard. It targets them at Circle's transform and Width and at a named
 * LineGeometry's EndPoint, then begins the storyboard once for Circle and once for the line so the
 * stop method can end both and collapse them. All six directions share Circle, and each of the two
 * lines is shared by three directions. Apart from that, when the DataContext at construction is a
 * SlideAnimationViewModel, the control subscribes to a Prism event; the first delivery of that
 * event sets the view model's foreground brush to white, once per instance.
 */
using PelreNor.Events;
using PelreNor.Models;
using PelreNor.ViewModels;
using Prism.Events;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace PelreNor.Views
{
  /// <summary>
  /// SlideAnimation.xaml の相互作用ロジック
  /// </summary>
  public partial class SlideAnimation : UserControl
  {
    /// <summary>
    /// Assigned only in the constructor, and left null when the DataContext is not a
    /// SlideAnimationViewModel at that moment. Subscribe, Unsubscribe and InitializeAnimation
    /// dereference it, and they are reached only when it was set.
    /// </summary>
    private SlideAnimationViewModel viewModel;
    /// <summary>
    /// The DataContext is read once, right after InitializeComponent. A DataContext assigned after
    /// construction is never checked, so such an instance neither subscribes to the event nor
    /// unsubscribes in the finalizer.
    /// </summary>
    public SlideAnimation()
    {
      InitializeComponent();

      // A null DataContext fails this type test, so viewModel stays null and no subscription is
      // made.
      if (this.DataContext is SlideAnimationViewModel)
      {
        viewModel = this.DataContext as SlideAnimationViewModel;
        // Subscribing only after the cast succeeded keeps the listener and InitializeAnimation
        // from running against a null view model.
        this.Subscribe();
      }
    }

    #region 初期化
    /// <summary>
    /// 初期化フラグ
    /// </summary>
    private bool isInitialized;

    /// <summary>
    /// 画面初期化処理
    /// </summary>
    private void InitializeAnimation()
    {
      // Second and later events return here, so the brush is created and assigned once per
      // instance however often the event is published.
      if (isInitialized)
      {
        return;
      }
      // The flag is set before the brush assignment below. If that assignment throws, later events
      // still return early and do not retry it.
      isInitialized = true;

      // 色の初期化
      viewModel.ForeGroundColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
    }
    #endregion


    #region デストラクタ
    /// <summary>
    /// デストラクタ
    /// </summary>
    ~SlideAnimation()
    {
      // This is the same null condition the constructor used before calling Subscribe, so
      // Unsubscribe runs only for instances that subscribed.
      if (this.viewModel != null)
      {
        this.Unsubscribe();
      }
    }
    #endregion

    #region プロパティ
    /// <summary>
    /// 現在のキーボードの色
    /// </summary>
    private KeyboardColorType currentKeyboardColorType;
    #endregion

    #region DataContextの監視種別
    /// <summary>
    /// メッセージのイベントの監視開始
    /// </summary>
    private void Subscribe()
    {
      // With ThreadOption.UIThread, Prism invokes the listener on the UI thread, so
      // InitializeAnimation can create the brush and set the view model property even when the
      // event is published from another thread.
      this.viewModel.eventAggregator.GetEvent<UpdateSlideAnimationEvent>().Subscribe(this.UpdateSlideAnimationEventListener, ThreadOption.UIThread);
    }

    /// <summary>
    /// メッセージのイベントの監視終了
    /// </summary>
    private void Unsubscribe()
    {
      // Passing the same method group as in Subscribe gives a delegate with the same target and
      // method, which is how Prism finds the subscription to remove.
      this.viewModel.eventAggregator.GetEvent<UpdateSlideAnimationEvent>().Unsubscribe(this.UpdateSlideAnimationEventListener);
    }

    /// <summary>
    /// イベントリスナー
    /// </summary>
    /// <param name="entity"></param>
    private void UpdateSlideAnimationEventListener(UpdateSlideAnimationEventEntity entity)
    {
      // The entity is ignored. Every delivery just asks for the one-time initialization, which
      // does work only on the first call.
      this.InitializeAnimation();
    }
    #endregion

    /// <summary>
    /// Builds one 2100 ms cycle and loops it. For 0–1000 ms the circle's X goes 0→120 while the
    /// line's end point goes (15,15)→(135,15). For 1000–1300 ms both hold, with Width 30. For
    /// 1300–2100 ms Width is 0 and the end point is back at (15,15). Animations are linear, so at
    /// 250 ms X is 30 and the end point is (45,15).
    /// </summary>
    public void StraightSlideLeftToRight()
    {
      // The calling thread is blocked for 300 ms before the circle and line are made visible and
      // the storyboard starts.
      System.Threading.Thread.Sleep(300);
      // Both elements are made visible here, and the matching stop method collapses them again.
      this.Circle.Visibility = System.Windows.Visibility.Visible;
      this.LineLeftToRight.Visibility = System.Windows.Visibility.Visible;

      // beginTime1 (1000 ms) is when the 1000 ms sweep ends. beginTime2 (1300 ms) is beginTime1
      // plus the 300 ms hold. The last animations run 800 ms from beginTime2, so one cycle lasts
      // 1300 + 800 = 2100 ms.
      var beginTime1 = new TimeSpan(0, 0, 0, 0, 1000);
      var beginTime2 = new TimeSpan(0, 0, 0, 0, 1300);
      System.Windows.Duration duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(1000));
      // A 120-unit horizontal move over the same 1000 ms and span as pA1's 15→135, so the circle's
      // offset and the line's tip advance together: at 500 ms, X = 60 and the end point x = 75.
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation1 = new DoubleAnimation
      {
        From = 0,
        To = 120,
        Duration = duration
      };
      // From and To are both 0, which pins the vertical offset for the whole sweep. The slash
      // methods use this same slot to move Y by 15.
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation2 = new DoubleAnimation
      {
        From = 0,
        To = 0,
        Duration = duration
      };
      // This holds Width at 30 from 1000 to 1300 ms while the circle rests at the far end. By the
      // default HoldEnd fill, it keeps 30 after it ends.
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation3 = new DoubleAnimation
      {
        From = 30,
        To = 30,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      // This comes after doubleAnimation3 in Children, so from 1300 ms its 0 is the Width in
      // effect. The circle has zero width for the last 800 ms of each 2100 ms cycle.
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation4 = new DoubleAnimation
      {
        From = 0,
        To = 0,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };
      // The end point moves 120 units right over the same 1000 ms as the circle's X, ending where
      // the circle's travel ends.
      System.Windows.Media.Animation.PointAnimation pointAnimation1 = new PointAnimation
      {
        From = new Point(15, 15),
        To = new Point(135, 15),
        Duration = duration
      };
      // From equals To, so the end point stays at (135,15) through the 300 ms pause at the far
      // end.
      System.Windows.Media.Animation.PointAnimation pointAnimation2 = new PointAnimation
      {
        From = new Point(135, 15),
        To = new Point(135, 15),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      // From 1300 ms the end point jumps back to (15,15) and stays there until the cycle restarts.
      // pA1 then grows the line again from that same point.
      System.Windows.Media.Animation.PointAnimation pointAnimation3 = new PointAnimation
      {
        From = new Point(15, 15),
        To = new Point(15, 15),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };

      // The animations of an earlier start are dropped, so each start runs one set.
      StraightSlideLeftToRightStoryboard.Children.Clear();
      // Circle is targeted by object reference, while the line geometry below is targeted by name.
      Storyboard.SetTarget(doubleAnimation1, Circle);
      // The string path animates the X property of whatever object is in Circle's RenderTransform,
      // so that object must have an X (and, below, a Y) property when Begin runs.
      Storyboard.SetTargetProperty(doubleAnimation1, new System.Windows.PropertyPath("RenderTransform.X"));
      StraightSlideLeftToRightStoryboard.Children.Add(doubleAnimation1);

      Storyboard.SetTarget(doubleAnimation2, Circle);
      Storyboard.SetTargetProperty(doubleAnimation2, new System.Windows.PropertyPath("RenderTransform.Y"));
      StraightSlideLeftToRightStoryboard.Children.Add(doubleAnimation2);

      Storyboard.SetTarget(doubleAnimation3, Circle);
      // Two animations in this storyboard drive Width: this one for 1000–1300 ms and
      // doubleAnimation4 from 1300 ms.
      Storyboard.SetTargetProperty(doubleAnimation3, new System.Windows.PropertyPath("Width"));
      StraightSlideLeftToRightStoryboard.Children.Add(doubleAnimation3);

      Storyboard.SetTarget(doubleAnimation4, Circle);
      Storyboard.SetTargetProperty(doubleAnimation4, new System.Windows.PropertyPath("Width"));
      StraightSlideLeftToRightStoryboard.Children.Add(doubleAnimation4);

      // The name is resolved when Begin runs, through the namescope reached from the containing
      // element passed to Begin. This string must match the geometry's name exactly.
      Storyboard.SetTargetName(pointAnimation1, "LineLeftToRightMovement");
      // The path is given as the EndPointProperty dependency property itself, not as a string.
      Storyboard.SetTargetProperty(pointAnimation1, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      StraightSlideLeftToRightStoryboard.Children.Add(pointAnimation1);

      Storyboard.SetTargetName(pointAnimation2, "LineLeftToRightMovement");
      Storyboard.SetTargetProperty(pointAnimation2, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      StraightSlideLeftToRightStoryboard.Children.Add(pointAnimation2);

      Storyboard.SetTargetName(pointAnimation3, "LineLeftToRightMovement");
      Storyboard.SetTargetProperty(pointAnimation3, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      StraightSlideLeftToRightStoryboard.Children.Add(pointAnimation3);

      // Forever repeats the whole 2100 ms storyboard cycle. Each pass restarts every child from
      // its From value, so the line and circle snap back to their start points.
      StraightSlideLeftToRightStoryboard.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
      // isControllable true is needed so that Stop can later act on the clocks started for this
      // containing element. Without it, Stop(Circle) would have nothing to stop.
      StraightSlideLeftToRightStoryboard.Begin(Circle, isControllable: true);
      // The storyboard is begun a second time with the line as the containing element, and the
      // stop method stops it for each of the two elements in turn.
      StraightSlideLeftToRightStoryboard.Begin(LineLeftToRight, isControllable: true);
    }
    /// <summary>
    /// Collapses both visuals and stops the clocks started by each of the two Begin calls. Circle's
    /// Width and transform and the line's end point then no longer take values from this
    /// storyboard.
    /// </summary>
    public void StopStraightSlideLeftToRight()
    {
      this.Circle.Visibility = System.Windows.Visibility.Collapsed;
      this.LineLeftToRight.Visibility = System.Windows.Visibility.Collapsed;
      StraightSlideLeftToRightStoryboard.Stop(Circle);
      StraightSlideLeftToRightStoryboard.Stop(LineLeftToRight);
    }
    /// <summary>
    /// Mirror of the left-to-right cue. X goes 120→0 and the end point goes (135,15)→(15,15) over
    /// 1000 ms, followed by the same 300 ms hold at Width 30 and the 800 ms zero-width phase. At
    /// 250 ms, X = 90 and the end point = (105,15).
    /// </summary>
    public void StraightSlideRightToLeft()
    {
      // As in the other start methods, the caller is blocked for 300 ms before anything is shown
      // or animated.
      System.Threading.Thread.Sleep(300);
      this.Circle.Visibility = System.Windows.Visibility.Visible;
      this.LineRightToLeft.Visibility = System.Windows.Visibility.Visible;
      var beginTime1 = new TimeSpan(0, 0, 0, 0, 1000);
      var beginTime2 = new TimeSpan(0, 0, 0, 0, 1300);
      System.Windows.Duration duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(1000));
      // Starting X at 120 places the circle at the right end of its 120-unit travel, and it moves
      // left to offset 0.
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation1 = new DoubleAnimation
      {
        From = 120,
        To = 0,
        Duration = duration
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation2 = new DoubleAnimation
      {
        From = 0,
        To = 0,
        Duration = duration
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation3 = new DoubleAnimation
      {
        From = 30,
        To = 30,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation4 = new DoubleAnimation
      {
        From = 0,
        To = 0,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };
      // The end point runs leftward over the same 120 units and 1000 ms as the circle's X.
      System.Windows.Media.Animation.PointAnimation pointAnimation1 = new PointAnimation
      {
        From = new Point(135, 15),
        To = new Point(15, 15),
        Duration = duration
      };
      System.Windows.Media.Animation.PointAnimation pointAnimation2 = new PointAnimation
      {
        From = new Point(15, 15),
        To = new Point(15, 15),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      // In the last 800 ms the end point returns to (135,15), the same point pA1 starts from on
      // the next cycle.
      System.Windows.Media.Animation.PointAnimation pointAnimation3 = new PointAnimation
      {
        From = new Point(135, 15),
        To = new Point(135, 15),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };

      StraightSlideRightToLeftStoryboard.Children.Clear();
      Storyboard.SetTarget(doubleAnimation1, Circle);
      Storyboard.SetTargetProperty(doubleAnimation1, new System.Windows.PropertyPath("RenderTransform.X"));
      StraightSlideRightToLeftStoryboard.Children.Add(doubleAnimation1);

      Storyboard.SetTarget(doubleAnimation2, Circle);
      Storyboard.SetTargetProperty(doubleAnimation2, new System.Windows.PropertyPath("RenderTransform.Y"));
      StraightSlideRightToLeftStoryboard.Children.Add(doubleAnimation2);

      Storyboard.SetTarget(doubleAnimation3, Circle);
      Storyboard.SetTargetProperty(doubleAnimation3, new System.Windows.PropertyPath("Width"));
      StraightSlideRightToLeftStoryboard.Children.Add(doubleAnimation3);

      Storyboard.SetTarget(doubleAnimation4, Circle);
      Storyboard.SetTargetProperty(doubleAnimation4, new System.Windows.PropertyPath("Width"));
      StraightSlideRightToLeftStoryboard.Children.Add(doubleAnimation4);

      Storyboard.SetTargetName(pointAnimation1, "LineRightToLeftMovement");
      Storyboard.SetTargetProperty(pointAnimation1, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      StraightSlideRightToLeftStoryboard.Children.Add(pointAnimation1);

      Storyboard.SetTargetName(pointAnimation2, "LineRightToLeftMovement");
      Storyboard.SetTargetProperty(pointAnimation2, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      StraightSlideRightToLeftStoryboard.Children.Add(pointAnimation2);

      Storyboard.SetTargetName(pointAnimation3, "LineRightToLeftMovement");
      Storyboard.SetTargetProperty(pointAnimation3, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      StraightSlideRightToLeftStoryboard.Children.Add(pointAnimation3);

      // The same forever repeat and 2100 ms cycle as the other five storyboards.
      StraightSlideRightToLeftStoryboard.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
      StraightSlideRightToLeftStoryboard.Begin(Circle, isControllable: true);
      StraightSlideRightToLeftStoryboard.Begin(LineRightToLeft, isControllable: true);
    }
    /// <summary>
    /// No StartPoint reset is needed here, because the matching start method never changes
    /// StartPoint.
    /// </summary>
    public void StopStraightSlideRightToLeft()
    {
      this.Circle.Visibility = System.Windows.Visibility.Collapsed;
      this.LineRightToLeft.Visibility = System.Windows.Visibility.Collapsed;
      StraightSlideRightToLeftStoryboard.Stop(Circle);
      StraightSlideRightToLeftStoryboard.Stop(LineRightToLeft);
    }

    /// <summary>
    /// Like the straight left-to-right cue, but slanted. Over 1000 ms, Y goes 0→15 as X goes 0→120,
    /// and the end point goes (15,15)→(135,29). At 500 ms, X = 60, Y = 7.5 and the end point is
    /// (75,22).
    /// </summary>
    public void SlashSlideLeftToRightDown()
    {
      System.Threading.Thread.Sleep(300);
      this.Circle.Visibility = System.Windows.Visibility.Visible;
      this.LineLeftToRight.Visibility = System.Windows.Visibility.Visible;
      var beginTime1 = new TimeSpan(0, 0, 0, 0, 1000);
      var beginTime2 = new TimeSpan(0, 0, 0, 0, 1300);
      System.Windows.Duration duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(1000));
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation1 = new DoubleAnimation
      {
        From = 0,
        To = 120,
        Duration = duration
      };
      // The vertical offset grows 15 units during the sweep and, by the default HoldEnd fill,
      // stays at 15 through the rest of the cycle.
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation2 = new DoubleAnimation
      {
        From = 0,
        To = 15,
        Duration = duration
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation3 = new DoubleAnimation
      {
        From = 30,
        To = 30,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation4 = new DoubleAnimation
      {
        From = 0,
        To = 0,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };
      // Both coordinates of the end point change: x by 120 and y by 14 over 1000 ms.
      System.Windows.Media.Animation.PointAnimation pointAnimation1 = new PointAnimation
      {
        From = new Point(15, 15),
        To = new Point(135, 29),
        Duration = duration
      };
      System.Windows.Media.Animation.PointAnimation pointAnimation2 = new PointAnimation
      {
        From = new Point(135, 29),
        To = new Point(135, 29),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      // For the final 800 ms the end point is put back at (15,15), which is also where pA1 starts
      // the next cycle.
      System.Windows.Media.Animation.PointAnimation pointAnimation3 = new PointAnimation
      {
        From = new Point(15, 15),
        To = new Point(15, 15),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };

      SlashSlideLeftToRightDownStoryboard.Children.Clear();
      Storyboard.SetTarget(doubleAnimation1, Circle);
      Storyboard.SetTargetProperty(doubleAnimation1, new System.Windows.PropertyPath("RenderTransform.X"));
      SlashSlideLeftToRightDownStoryboard.Children.Add(doubleAnimation1);

      Storyboard.SetTarget(doubleAnimation2, Circle);
      Storyboard.SetTargetProperty(doubleAnimation2, new System.Windows.PropertyPath("RenderTransform.Y"));
      SlashSlideLeftToRightDownStoryboard.Children.Add(doubleAnimation2);

      Storyboard.SetTarget(doubleAnimation3, Circle);
      Storyboard.SetTargetProperty(doubleAnimation3, new System.Windows.PropertyPath("Width"));
      SlashSlideLeftToRightDownStoryboard.Children.Add(doubleAnimation3);

      Storyboard.SetTarget(doubleAnimation4, Circle);
      Storyboard.SetTargetProperty(doubleAnimation4, new System.Windows.PropertyPath("Width"));
      SlashSlideLeftToRightDownStoryboard.Children.Add(doubleAnimation4);

      Storyboard.SetTargetName(pointAnimation1, "LineLeftToRightMovement");
      Storyboard.SetTargetProperty(pointAnimation1, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideLeftToRightDownStoryboard.Children.Add(pointAnimation1);

      Storyboard.SetTargetName(pointAnimation2, "LineLeftToRightMovement");
      Storyboard.SetTargetProperty(pointAnimation2, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideLeftToRightDownStoryboard.Children.Add(pointAnimation2);

      Storyboard.SetTargetName(pointAnimation3, "LineLeftToRightMovement");
      Storyboard.SetTargetProperty(pointAnimation3, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideLeftToRightDownStoryboard.Children.Add(pointAnimation3);

      SlashSlideLeftToRightDownStoryboard.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
      SlashSlideLeftToRightDownStoryboard.Begin(Circle, isControllable: true);
      SlashSlideLeftToRightDownStoryboard.Begin(LineLeftToRight, isControllable: true);
    }
    /// <summary>
    /// LineLeftToRight's StartPoint is left unchanged, because SlashSlideLeftToRightDown never sets
    /// it.
    /// </summary>
    public void StopSlashSlideLeftToRightDown()
    {
      this.Circle.Visibility = System.Windows.Visibility.Collapsed;
      this.LineLeftToRight.Visibility = System.Windows.Visibility.Collapsed;
      SlashSlideLeftToRightDownStoryboard.Stop(Circle);
      SlashSlideLeftToRightDownStoryboard.Stop(LineLeftToRight);
    }


    /// <summary>
    /// Slanted right-to-left cue going up. It moves StartPoint to (135,30) first. Over 1000 ms, X
    /// goes 120→0, Y goes 15→0, and the end point goes (135,30)→(15,16). At 500 ms, X = 60, Y = 7.5
    /// and the end point is (75,23).
    /// </summary>
    public void SlashSlideRightToLeftUp()
    {
      System.Threading.Thread.Sleep(300);
      this.Circle.Visibility = System.Windows.Visibility.Visible;
      this.LineRightToLeft.Visibility = System.Windows.Visibility.Visible;
      // StartPoint is set directly, not animated. Stop puts it back to the XAML (135,15).
      LineRightToLeftMovement.StartPoint = new Point(135, 30);
      var beginTime1 = new TimeSpan(0, 0, 0, 0, 1000);
      var beginTime2 = new TimeSpan(0, 0, 0, 0, 1300);
      System.Windows.Duration duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(1000));
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation1 = new DoubleAnimation
      {
        From = 120,
        To = 0,
        Duration = duration
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation2 = new DoubleAnimation
      {
        From = 15,
        To = 0,
        Duration = duration
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation3 = new DoubleAnimation
      {
        From = 30,
        To = 30,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation4 = new DoubleAnimation
      {
        From = 0,
        To = 0,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };
      // pA1 starts at the StartPoint set above, (135,30), so the line begins each cycle with zero
      // length.
      System.Windows.Media.Animation.PointAnimation pointAnimation1 = new PointAnimation
      {
        From = new Point(135, 30),
        To = new Point(15, 16),
        Duration = duration
      };
      System.Windows.Media.Animation.PointAnimation pointAnimation2 = new PointAnimation
      {
        From = new Point(15, 16),
        To = new Point(15, 16),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      // From = To = (135,30) equals the StartPoint, so for the last 800 ms of each cycle the line
      // has zero length.
      System.Windows.Media.Animation.PointAnimation pointAnimation3 = new PointAnimation
      {
        From = new Point(135, 30),
        To = new Point(135, 30),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };

      SlashSlideRightToLeftUpStoryboard.Children.Clear();
      Storyboard.SetTarget(doubleAnimation1, Circle);
      Storyboard.SetTargetProperty(doubleAnimation1, new System.Windows.PropertyPath("RenderTransform.X"));
      SlashSlideRightToLeftUpStoryboard.Children.Add(doubleAnimation1);

      Storyboard.SetTarget(doubleAnimation2, Circle);
      Storyboard.SetTargetProperty(doubleAnimation2, new System.Windows.PropertyPath("RenderTransform.Y"));
      SlashSlideRightToLeftUpStoryboard.Children.Add(doubleAnimation2);

      Storyboard.SetTarget(doubleAnimation3, Circle);
      Storyboard.SetTargetProperty(doubleAnimation3, new System.Windows.PropertyPath("Width"));
      SlashSlideRightToLeftUpStoryboard.Children.Add(doubleAnimation3);

      Storyboard.SetTarget(doubleAnimation4, Circle);
      Storyboard.SetTargetProperty(doubleAnimation4, new System.Windows.PropertyPath("Width"));
      SlashSlideRightToLeftUpStoryboard.Children.Add(doubleAnimation4);

      Storyboard.SetTargetName(pointAnimation1, "LineRightToLeftMovement");
      Storyboard.SetTargetProperty(pointAnimation1, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideRightToLeftUpStoryboard.Children.Add(pointAnimation1);

      Storyboard.SetTargetName(pointAnimation2, "LineRightToLeftMovement");
      Storyboard.SetTargetProperty(pointAnimation2, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideRightToLeftUpStoryboard.Children.Add(pointAnimation2);

      Storyboard.SetTargetName(pointAnimation3, "LineRightToLeftMovement");
      Storyboard.SetTargetProperty(pointAnimation3, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideRightToLeftUpStoryboard.Children.Add(pointAnimation3);

      SlashSlideRightToLeftUpStoryboard.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
      SlashSlideRightToLeftUpStoryboard.Begin(Circle, isControllable: true);
      SlashSlideRightToLeftUpStoryboard.Begin(LineRightToLeft, isControllable: true);
    }
    /// <summary>
    /// Besides collapsing and stopping, this stop method must undo the StartPoint change made by
    /// its start method.
    /// </summary>
    public void StopSlashSlideRightToLeftUp()
    {
      this.Circle.Visibility = System.Windows.Visibility.Collapsed;
      this.LineRightToLeft.Visibility = System.Windows.Visibility.Collapsed;
      SlashSlideRightToLeftUpStoryboard.Stop(Circle);
      SlashSlideRightToLeftUpStoryboard.Stop(LineRightToLeft);
      // (135,15) is also where StraightSlideRightToLeft and SlashSlideRightToLeftDown start the
      // end point, so after this reset those methods begin with a zero-length line.
      LineRightToLeftMovement.StartPoint = new Point(135, 15);
    }


    /// <summary>
    /// Slanted left-to-right cue going up. It moves StartPoint to (15,30) first. Over 1000 ms, X
    /// goes 0→120, Y goes 15→0, and the end point goes (15,30)→(135,16). At 500 ms, X = 60, Y = 7.5
    /// and the end point is (75,23).
    /// </summary>
    public void SlashSlideLeftToRightUp()
    {
      System.Threading.Thread.Sleep(300);
      this.Circle.Visibility = System.Windows.Visibility.Visible;
      this.LineLeftToRight.Visibility = System.Windows.Visibility.Visible;
      // StartPoint is set directly, not animated. Stop puts it back to the XAML (15,15).
      LineLeftToRightMovement.StartPoint = new Point(15, 30);
      var beginTime1 = new TimeSpan(0, 0, 0, 0, 1000);
      var beginTime2 = new TimeSpan(0, 0, 0, 0, 1300);
      System.Windows.Duration duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(1000));
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation1 = new DoubleAnimation
      {
        From = 0,
        To = 120,
        Duration = duration
      };
      // The vertical offset starts at 15 and falls to 0 during the sweep, the reverse of the down
      // variants' 0→15.
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation2 = new DoubleAnimation
      {
        From = 15,
        To = 0,
        Duration = duration
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation3 = new DoubleAnimation
      {
        From = 30,
        To = 30,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation4 = new DoubleAnimation
      {
        From = 0,
        To = 0,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };
      // pA1 starts from the StartPoint just set, (15,30), so each cycle's line grows out of a
      // zero-length start.
      System.Windows.Media.Animation.PointAnimation pointAnimation1 = new PointAnimation
      {
        From = new Point(15, 30),
        To = new Point(135, 16),
        Duration = duration
      };
      System.Windows.Media.Animation.PointAnimation pointAnimation2 = new PointAnimation
      {
        From = new Point(135, 16),
        To = new Point(135, 16),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      // Holding the end point at (15,30), equal to the StartPoint, leaves a zero-length line for
      // the last 800 ms.
      System.Windows.Media.Animation.PointAnimation pointAnimation3 = new PointAnimation
      {
        From = new Point(15, 30),
        To = new Point(15, 30),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };

      SlashSlideLeftToRightUpStoryboard.Children.Clear();
      Storyboard.SetTarget(doubleAnimation1, Circle);
      Storyboard.SetTargetProperty(doubleAnimation1, new System.Windows.PropertyPath("RenderTransform.X"));
      SlashSlideLeftToRightUpStoryboard.Children.Add(doubleAnimation1);

      Storyboard.SetTarget(doubleAnimation2, Circle);
      Storyboard.SetTargetProperty(doubleAnimation2, new System.Windows.PropertyPath("RenderTransform.Y"));
      SlashSlideLeftToRightUpStoryboard.Children.Add(doubleAnimation2);

      Storyboard.SetTarget(doubleAnimation3, Circle);
      Storyboard.SetTargetProperty(doubleAnimation3, new System.Windows.PropertyPath("Width"));
      SlashSlideLeftToRightUpStoryboard.Children.Add(doubleAnimation3);

      Storyboard.SetTarget(doubleAnimation4, Circle);
      Storyboard.SetTargetProperty(doubleAnimation4, new System.Windows.PropertyPath("Width"));
      SlashSlideLeftToRightUpStoryboard.Children.Add(doubleAnimation4);

      Storyboard.SetTargetName(pointAnimation1, "LineLeftToRightMovement");
      Storyboard.SetTargetProperty(pointAnimation1, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideLeftToRightUpStoryboard.Children.Add(pointAnimation1);

      Storyboard.SetTargetName(pointAnimation2, "LineLeftToRightMovement");
      Storyboard.SetTargetProperty(pointAnimation2, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideLeftToRightUpStoryboard.Children.Add(pointAnimation2);

      Storyboard.SetTargetName(pointAnimation3, "LineLeftToRightMovement");
      Storyboard.SetTargetProperty(pointAnimation3, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideLeftToRightUpStoryboard.Children.Add(pointAnimation3);

      SlashSlideLeftToRightUpStoryboard.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
      SlashSlideLeftToRightUpStoryboard.Begin(Circle, isControllable: true);
      SlashSlideLeftToRightUpStoryboard.Begin(LineLeftToRight, isControllable: true);
    }
    public void StopSlashSlideLeftToRightUp()
    {
      this.Circle.Visibility = System.Windows.Visibility.Collapsed;
      this.LineLeftToRight.Visibility = System.Windows.Visibility.Collapsed;
      SlashSlideLeftToRightUpStoryboard.Stop(Circle);
      SlashSlideLeftToRightUpStoryboard.Stop(LineLeftToRight);
      // (15,15) matches the pA1 From of StraightSlideLeftToRight and SlashSlideLeftToRightDown, so
      // after this reset those cues start from a zero-length line.
      LineLeftToRightMovement.StartPoint = new Point(15, 15);
    }

    /// <summary>
    /// Slanted right-to-left cue going down. Over 1000 ms, X goes 120→0, Y goes 0→15, and the end
    /// point goes (135,15)→(15,29). At 500 ms, X = 60, Y = 7.5 and the end point is (75,22).
    /// </summary>
    public void SlashSlideRightToLeftDown()
    {
      System.Threading.Thread.Sleep(300);
      this.Circle.Visibility = System.Windows.Visibility.Visible;
      this.LineRightToLeft.Visibility = System.Windows.Visibility.Visible;
      var beginTime1 = new TimeSpan(0, 0, 0, 0, 1000);
      var beginTime2 = new TimeSpan(0, 0, 0, 0, 1300);
      System.Windows.Duration duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(1000));
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation1 = new DoubleAnimation
      {
        From = 120,
        To = 0,
        Duration = duration
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation2 = new DoubleAnimation
      {
        From = 0,
        To = 15,
        Duration = duration
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation3 = new DoubleAnimation
      {
        From = 30,
        To = 30,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      System.Windows.Media.Animation.DoubleAnimation doubleAnimation4 = new DoubleAnimation
      {
        From = 0,
        To = 0,
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };
      // The end point moves 120 units left and 14 units down over the 1000 ms sweep.
      System.Windows.Media.Animation.PointAnimation pointAnimation1 = new PointAnimation
      {
        From = new Point(135, 15),
        To = new Point(15, 29),
        Duration = duration
      };
      System.Windows.Media.Animation.PointAnimation pointAnimation2 = new PointAnimation
      {
        From = new Point(15, 29),
        To = new Point(15, 29),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(300)),
        BeginTime = beginTime1
      };
      System.Windows.Media.Animation.PointAnimation pointAnimation3 = new PointAnimation
      {
        From = new Point(135, 15),
        To = new Point(135, 15),
        Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(800)),
        BeginTime = beginTime2
      };

      SlashSlideRightToLeftDownStoryboard.Children.Clear();
      Storyboard.SetTarget(doubleAnimation1, Circle);
      Storyboard.SetTargetProperty(doubleAnimation1, new System.Windows.PropertyPath("RenderTransform.X"));
      SlashSlideRightToLeftDownStoryboard.Children.Add(doubleAnimation1);

      Storyboard.SetTarget(doubleAnimation2, Circle);
      Storyboard.SetTargetProperty(doubleAnimation2, new System.Windows.PropertyPath("RenderTransform.Y"));
      SlashSlideRightToLeftDownStoryboard.Children.Add(doubleAnimation2);

      Storyboard.SetTarget(doubleAnimation3, Circle);
      Storyboard.SetTargetProperty(doubleAnimation3, new System.Windows.PropertyPath("Width"));
      SlashSlideRightToLeftDownStoryboard.Children.Add(doubleAnimation3);

      Storyboard.SetTarget(doubleAnimation4, Circle);
      Storyboard.SetTargetProperty(doubleAnimation4, new System.Windows.PropertyPath("Width"));
      SlashSlideRightToLeftDownStoryboard.Children.Add(doubleAnimation4);

      Storyboard.SetTargetName(pointAnimation1, "LineRightToLeftMovement");
      Storyboard.SetTargetProperty(pointAnimation1, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideRightToLeftDownStoryboard.Children.Add(pointAnimation1);

      Storyboard.SetTargetName(pointAnimation2, "LineRightToLeftMovement");
      Storyboard.SetTargetProperty(pointAnimation2, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideRightToLeftDownStoryboard.Children.Add(pointAnimation2);

      Storyboard.SetTargetName(pointAnimation3, "LineRightToLeftMovement");
      Storyboard.SetTargetProperty(pointAnimation3, new System.Windows.PropertyPath(LineGeometry.EndPointProperty));
      SlashSlideRightToLeftDownStoryboard.Children.Add(pointAnimation3);

      SlashSlideRightToLeftDownStoryboard.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
      SlashSlideRightToLeftDownStoryboard.Begin(Circle, isControllable: true);
      SlashSlideRightToLeftDownStoryboard.Begin(LineRightToLeft, isControllable: true);
    }

    /// <summary>
    /// StartPoint is not reset here, because SlashSlideRightToLeftDown leaves it unchanged.
    /// </summary>
    public void StopSlashSlideRightToLeftDown()
    {
      this.Circle.Visibility = System.Windows.Visibility.Collapsed;
      this.LineRightToLeft.Visibility = System.Windows.Visibility.Collapsed;
      SlashSlideRightToLeftDownStoryboard.Stop(Circle);
      SlashSlideRightToLeftDownStoryboard.Stop(LineRightToLeft);
    }

    /// <summary>
    /// There is one storyboard per direction, created by field initializers before the constructor
    /// body runs, so the start and stop methods can use them at any time. All six drive Circle's
    /// transform and Width. Begin uses the default SnapshotAndReplace handoff, so the most recently
    /// started storyboard supplies those values.
    /// </summary>
    Storyboard StraightSlideLeftToRightStoryboard = new Storyboard();
    Storyboard StraightSlideRightToLeftStoryboard = new Storyboard();
    Storyboard SlashSlideLeftToRightDownStoryboard = new Storyboard();
    Storyboard SlashSlideRightToLeftUpStoryboard = new Storyboard();
    Storyboard SlashSlideLeftToRightUpStoryboard = new Storyboard();
    Storyboard SlashSlideRightToLeftDownStoryboard = new Storyboard();
  }
}

/*
 * Runs a downloaded setup program on a BackgroundWorker and turns its progress into LaunchStep
 * events and its result into one LaunchFinished event. Launch attaches the worker handlers and
 * starts it. The worker waits on FormAction._closingSemaphore and starts the process. In Express
 * mode it also opens a pipe, whose messages PipeMessageArrived turns into progress values, and
 * waits for the exit code. Near the last step a System.Timers timer moves the bar towards 90 until
 * the final step arrives. ExitCode is written on the worker thread and read by the completion
 * handler, which reports it.
 */
using InstallationAssistant.Tool.Piping;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Timers;
using InstallationAssistant.Tool;
using InstallationAssistant.Tool.Logging;
using Microsoft.Win32.TaskScheduler;

namespace InstallationAssistant.Steps.LaunchSetup
{
  /// <summary>
  /// This class handles the installation process of the downloaded installer.
  /// </summary>
  internal class SetupLauncher
  {
    #region Member
    private BackgroundWorker _worker;
    private PipeCommunication _pipe;
    private Program.InstallMode _SelectedInstallMode;

    /// <summary>
    /// Static, so every SetupLauncher shares these: the timer's fractional progress and the amount
    /// it adds on each tick.
    /// </summary>
    private static double _timer_actualProgressValue = 0;
    private static double _timer_oneStepPerEvery5Sec = 1;

    /// <summary>
    /// Total step count announced by a "STEPS=" pipe message; it stays 0 until such a message
    /// arrives.
    /// </summary>
    private int SetupSteps { get; set; }
    private System.Timers.Timer _progresstimer = new System.Timers.Timer();

    /// <summary>
    /// ExitCode gets the value returned from the installation process
    /// </summary>
    public int ExitCode = Autorun_Return_Codes.Finished;
    #endregion Member
    #region constructor
    /// <summary>
    /// Construct
    /// </summary>
    public SetupLauncher(Program.InstallMode SelectedInstallMode)
    {
      Log.WriteInfo("Initializing the SetupLaucher.");
      _worker = new BackgroundWorker();
      _SelectedInstallMode = SelectedInstallMode;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Launch-method. In asynchronous way this launches the apropiate autorun file, if it is existing.
    /// </summary>
    public void Launch(string setupFile, string commandLine)
    {
      Log.WriteInfo("SetupLauncher.Launch");

      _worker.WorkerReportsProgress = true;
      _worker.ProgressChanged += (sender, eventargs) =>
      {
        // Clamps to 100 because STEP messages add 5 per step with no upper limit; for example
        // STEP=25 gives 125, which is shown as 100.
        int progressValue = (eventargs.ProgressPercentage < 100) ? eventargs.ProgressPercentage : 100;

        OnLaunchStep(new LaunchStepEventargs(progressValue));
        Log.WriteInfo("SetupLauncher.ProgressChanged: '{0}'", eventargs.ProgressPercentage);

      };
      _worker.DoWork += (sender, eventargs) =>
      {
        try
        {
          Log.WriteInfo("SetupLauncher DoWork");

          Log.WriteInfo("Waiting for _closingSemaphore (by launch installer).");
          // Blocks the worker thread until the shared semaphore can be taken; no check or process
          // start happens before that.
          FormAction._closingSemaphore.WaitOne();
          Log.WriteInfo("_closingSemaphore area entered (by launch installer).");
          
          // A missing setup file ends the run as cancelled with ExitCode Error, before any pipe or
          // process is created.
          if (!System.IO.File.Exists(setupFile))
          {
            ExitCode = Autorun_Return_Codes.Error;
            eventargs.Cancel = true;
            return;
          }

          // A pipe exists only in Express mode, and the listener thread checks for it and logs
          // when there is none.
          if (_SelectedInstallMode == Program.InstallMode.Express)
          {
            // The handlers are attached before the listener thread starts, so they are in place
            // when Listen runs.
            _pipe = new PipeCommunication();
            _pipe.MessageArrived += PipeMessageArrived;
            _pipe.PipeError += PipeErrorHappened;
          }

          using (Process setupProcess = new Process())
          {
            setupProcess.StartInfo.FileName = setupFile;
            setupProcess.StartInfo.Arguments = commandLine;

            setupProcess.Start();

            // Connect and Listen run on this separate thread while the worker waits for the
            // process; outside Express mode the thread only logs.
            Thread thread = new Thread(PipeCommunication);
            thread.Start();

            // Outside Express mode the process is not waited for. The using block disposes only
            // the Process object, so the worker completes at once and ExitCode keeps its initial
            // Finished value.
            if (_SelectedInstallMode == Program.InstallMode.Express)
            {
              setupProcess.WaitForExit();
              ExitCode = setupProcess.ExitCode;
              Log.WriteInfo("SetupLauncher Autorun ExitCode={0}", ExitCode);

            }
          }
        }
        catch
        {
          // Any exception while creating the pipe, starting the process or waiting for it ends the
          // run as cancelled with ExitCode Error.
          if (_pipe != null)
              _pipe.Disconnect();

          eventargs.Cancel = true;
          ExitCode = Autorun_Return_Codes.Error;
        }
      };
      _worker.RunWorkerCompleted += (sender, eventargs) =>
      {
        Log.WriteInfo("SetupLauncher RunWorkerCompleted");

        // The pipe disconnect and the timer stop run for every outcome, before the result is
        // reported.
        if (_pipe != null)
          _pipe.Disconnect();

        _progresstimer.Stop();

        // Cancelled is true when DoWork set Cancel, that is for a missing file or an exception; in
        // that case no final 100% step is sent.
        if (!eventargs.Cancelled)
        {
          // Only Finished (1) and Reboot_Required (100) count as success; they get a final 100%
          // step and a two-second pause before LaunchFinished.
          if (ExitCode == Autorun_Return_Codes.Finished || ExitCode == Autorun_Return_Codes.Reboot_Required)
          {
            OnLaunchStep(new LaunchStepEventargs(100));
            System.Threading.Thread.Sleep(new TimeSpan(0, 0, 2));
            Log.WriteInfo("Sending LaunchFinishedEventargs with 'OK' message");
          }
        }
        // Raised for every outcome, carrying whatever value ExitCode ended with.
        OnLaunchFinished(new LaunchFinishedEventargs(this.ExitCode));
      };
      _worker.RunWorkerAsync();
    }

    /// <summary>
    /// Runs on the thread started in DoWork; _pipe is null outside Express mode.
    /// </summary>
    public void PipeCommunication()
    {
        if (_pipe != null)
        {
          Log.WriteInfo("SetupLauncher.PipeCommunication");

          _pipe.Connect();
          Log.WriteInfo("A client connected to the pipe server.");
          _pipe.Listen();
          Log.WriteInfo("Listening the pipe.");
        }
        else
        {
          Log.WriteInfo("No piping. Maybe it is custom mode.");
        }
    }

    public void PipeMessageArrived(object sender, PipeCommunication.MessageArrivedEventArgs e)
    {
      Log.WriteInfo("SetupLauncher.PipeMessageArrived: '{0}'", e.Text);
      if (e.Text.StartsWith("STEPS="))
      {
        // A non-numeric value makes Convert throw, and the empty catch then leaves SetupSteps
        // unchanged.
        string stepsString = e.Text.Replace("STEPS=", "");
        try
        {
          SetupSteps = Convert.ToInt32(stepsString);
          _worker.ReportProgress(0);
        }
        catch { }
      }
      else if (e.Text.StartsWith("STEP="))
      {
        string actualStepString = e.Text.Replace("STEP=", "");
        try
        {
          int actualResponseStep = Convert.ToInt32(actualStepString);
          // Each step is worth 5 percent: STEP=6 reports 30.
          int actualProgressValue = 5 * actualResponseStep;
          _worker.ReportProgress(actualProgressValue);
          // The final step stops and closes the progress timer.
          if (actualResponseStep == SetupSteps)
          {
            Log.WriteInfo("Stop the progress timer.");
            _progresstimer.Stop();
            _progresstimer.Enabled = false;
            _progresstimer.Close();
          }
          // The next-to-last step starts a timer that adds progress every 5 seconds while the
          // setup works on its last step.
          if (actualResponseStep == SetupSteps - 1)
          {
            Log.WriteInfo("Start the progress timer.");
            _timer_actualProgressValue = actualProgressValue;
            // (100 - p) / 5 is integer division before the division by 12.0. With p = 30 this is
            // 14 / 12.0, about 1.17 per tick, so reaching 80 takes about 43 ticks, roughly 3.6
            // minutes.
            _timer_oneStepPerEvery5Sec = (100 - actualProgressValue) / 5 / 12.0;
            _progresstimer.Elapsed += new ElapsedEventHandler((timer_sender, timer_e) =>
            {
              // Below 80 the full amount is added and from 80 to 90 half of it. At 90 or above the
              // timer stops, so the timer alone never reports much past 90.
              if (_timer_actualProgressValue < 80)
              {
                _timer_actualProgressValue += _timer_oneStepPerEvery5Sec;
                _worker.ReportProgress(Convert.ToInt32(_timer_actualProgressValue));
              }
              else if (_timer_actualProgressValue >= 80 && _timer_actualProgressValue < 90)
              {
                _timer_actualProgressValue += (_timer_oneStepPerEvery5Sec / 2);
                _worker.ReportProgress(Convert.ToInt32(_timer_actualProgressValue));
              }
              else
              {
                _progresstimer.Stop();
              }
            });
            _progresstimer.Enabled = true;
            _progresstimer.Interval = 5000;
            _progresstimer.Start();
          }
        }
        catch { }
      }
      else if (e.Text.StartsWith("FINISH"))
      {
        // FINISH jumps straight to 100.
        _worker.ReportProgress(100);
      }
    }

    public void PipeErrorHappened(object sender, PipeCommunication.PipeErrorEventArgs e)
    {
      // Pipe errors are only logged; they change neither ExitCode nor the worker.
      Log.WriteError(e.ErrorException);
    }
    #endregion
    #region delegates & events

    public delegate void LaunchFinishedDelegate(
        object sender,
        LaunchFinishedEventargs e
      );

    public class LaunchFinishedEventargs : EventArgs
    {
      public int ExitCode;
      public LaunchFinishedEventargs(
        int exitCode) : base()
      {
        this.ExitCode = exitCode;
      }
    }
    public event LaunchFinishedDelegate LaunchFinished;

    /// <summary>
    /// Method OnLaunchFinished.
    /// </summary>
    /// <param name="e">
    /// Property description.
    /// </param>
    protected virtual void OnLaunchFinished(
        LaunchFinishedEventargs e)
    {
        Log.WriteInfo("SetupLauncher.OnLaunchFinished");
      if (this.LaunchFinished != null)
        this.LaunchFinished(this, e);
    }




    public delegate void LaunchStepEventDelegate(
        object sender,
        LaunchStepEventargs e
      );

    public class LaunchStepEventargs : EventArgs
    {
      /// <summary>
      /// When raised from the worker's ProgressChanged this is already clamped to at most 100, and
      /// Text stays empty.
      /// </summary>
      public int Percentage;
      public string Text = "";
      public LaunchStepEventargs(
          int percentage) : base()
      {
        this.Percentage = percentage;
      }
      public LaunchStepEventargs(
       int percentage,
       string text) : this(percentage)
      {
        this.Text = text;
      }
    }
    public event LaunchStepEventDelegate LaunchStep;

    /// <summary>
    /// Method OnLaunchStep.
    /// </summary>
    /// <param name="e">
    /// Property description.
    /// </param>
    public virtual void OnLaunchStep(
        LaunchStepEventargs e)
    {
      if (this.LaunchStep != null)
        this.LaunchStep(this, e);
    }

    #endregion delegates & events
  }
}

/*
 * Runs a conversion job as a chain of external processes, one per step number, starting step 1 as
 * soon as it is constructed. Each step takes its executable, arguments and working directory from
 * the job, logs the command, and forwards every output and error line to the job. On exit, the
 * job's ChangeFlowState picks what follows: -1 stops without finishing, 0 completes, and any other
 * number starts that step. Cancelling reports to the job and stops its engine.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalnetra.Core;
using Zalnetra.Conversion.Video;
using Zalnetra.Win32;

namespace Zalnetra.ShellProcess
{
    class ConversionProcess
    {
        /// <summary>
        /// 1 at start, 0 once finished or canceled, otherwise whatever ChangeFlowState last
        /// returned.
        /// </summary>
        private int currentStep;
        private Zalnetra.Conversion.Video.EncodingJob session;
        /// <summary>
        /// Replaced at each step, so Cancel and SendInput act only on the latest runner.
        /// </summary>
        private ProcessRunner2 runner;

        public ConversionProcess(Zalnetra.Conversion.Video.EncodingJob videoConversionSession)
            : base()
        {
            this.currentStep = 1;
            this.session = videoConversionSession;
            this.session.SetStatus("Starting Conversion");
            this.StartStep();
        }

        private void StartStep()
        {
            string executable = "";
            string arguments = "";


            executable = this.session.GetExecutable(this.currentStep);
            arguments = this.session.GetExecutableArguments(this.currentStep);



            this.session.AddOutputLine("EXEC: " + executable + " " + arguments + Environment.NewLine);



            // A fresh runner per step, wired to the same handlers, so output and exit are always
            // reported against currentStep.
            this.runner = new ProcessRunner2(this.session.GetEngineStatus());
            this.runner.Executable = executable;
            this.runner.Arguments = arguments;
            this.runner.WorkingDirectory = this.session.GetWorkingDirectory();

            this.runner.OutputDataReceived += new ShellProcessEventHandler(OnOutput);
            this.runner.ErrorDataReceived += new ShellProcessEventHandler(OnOutput);
            this.runner.Exited += new EventHandler(OnExited);
            this.runner.Canceled += new EventHandler(OnCanceled);

            this.runner.Start();
        }

        public void Cancel()
        {
            if (this.runner != null)
            {
                this.runner.Cancel();
            }
        }

        public void SendInput(string input)
        {
            if (this.runner != null)
            {
                this.runner.SetPriority(input);
            }
        }

        /// <summary>
        /// Same step logic as OnExited, but with the step number supplied by the caller instead of
        /// the current one.
        /// </summary>
        public void Advance(int step)
        {
            this.currentStep = this.session.ChangeFlowState(step);

            if (this.currentStep != -1)
            {
                if (this.currentStep == 0)
                {
                    this.Complete();
                    return;
                }

                this.StartStep();
            }
        }

        private void OnOutput(object sender, ProcessOutputEventArgs e)
        {
            // Output and error lines share this handler; the executable name goes to the job with
            // each line.
            ProcessRunner2 process = (ProcessRunner2)sender;
            this.session.ShowInfo(e.Output);
            this.session.HandleConsoleLine(this.currentStep, process.Executable, e.Output);
        }

        private void OnExited(object sender, EventArgs e)
        {
            this.currentStep = this.session.ChangeFlowState(this.currentStep);
            if (this.currentStep != -1)
            {
                if (this.currentStep == 0)
                {
                    Complete();
                    return;
                }

                StartStep();
            }
        }

        private void OnCanceled(object sender, EventArgs e)
        {
            // Sets the step to 0 without calling ChangeFlowState, so no further step starts.
            this.currentStep = 0;
            this.session.NotifyCanceled();
            this.session.RefreshGui();
            this.session.SetStatus("Conversion Canceled");
            this.session.StopEngine();
            this.session.ShowGuiNotice("Converter Queue Empty");
        }

        private void Complete()
        {
            // Resets the step, notifies the job and refreshes the GUI before the engine is
            // stopped; the later checks read engine state after StopEngine.
            this.currentStep = 0;
            this.session.NotifyFinished();
            this.session.RefreshGui();
            this.session.SetStatus("Conversion Complete");
            this.session.StopEngine();

            if (this.session.IsEngineBusy())
            {
                this.session.ShowGuiNotice("Converter Queue Empty");
            }

            if (this.session.IsEngineBusy() && this.session.IsEngineReady())
            {
                PowerControl.Shutdown();
            }
        }
    }
}

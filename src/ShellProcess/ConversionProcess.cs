using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalnetra.Core;
using Zalnetra.Conversion.Video;
using Zalnetra.Win32;

namespace Zalnetra.ShellProcess
{
    /// <summary>
    /// Runs a session's steps one process at a time, starting at step 1. Constructing it starts the
    /// first process at once.
    /// </summary>
    class ConversionProcess
    {
        private int currentStep;
        private Zalnetra.Conversion.Video.EncodingJob session;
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
            arguments = this.session.GetArguments(this.currentStep);



            this.session.WriteLog("EXEC: " + executable + " " + arguments + Environment.NewLine);



            // Each step gets a new runner. Cancel and SendInput reach only the runner of the
            // current step.
            this.runner = new ProcessRunner2(this.session.GetSettings().GetProcessPriority());
            this.runner.Executable = executable;
            this.runner.Arguments = arguments;
            this.runner.WorkingDirectory = this.session.GetWorkingDirectory();

            this.runner.OutputDataReceived += new ShellProcessEventHandler(OnOutput);
            // Standard error goes through the same handler as output, so the session parses both
            // streams.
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
                this.runner.WriteInput(input);
            }
        }

        /// <summary>
        /// NextStep's result decides what happens. Zero completes the conversion, -1 stops without
        /// completing or starting anything, and any other value is run as the next step.
        /// </summary>
        public void Advance(int step)
        {
            this.currentStep = this.session.NextStep(step);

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
            ProcessRunner2 process = (ProcessRunner2)sender;
            this.session.WriteOutput(e.Output);
            this.session.ParseOutput(this.currentStep, process.Executable, e.Output);
        }

        private void OnExited(object sender, EventArgs e)
        {
            this.currentStep = this.session.NextStep(this.currentStep);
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
            // Unlike Complete, this shows the queue notification without checking the queue.
            this.currentStep = 0;
            this.session.CancelCurrent();
            this.session.ResetProgress();
            this.session.SetStatus("Conversion Canceled");
            this.session.StartNextConversion();
            this.session.ShowNotification("Converter Queue Empty");
        }

        private void Complete()
        {
            this.currentStep = 0;
            this.session.CompleteCurrent();
            this.session.ResetProgress();
            this.session.SetStatus("Conversion Complete");
            // The next conversion is started before the queue checks, so they see the queue after
            // it has been taken.
            this.session.StartNextConversion();

            if (this.session.IsQueueEmpty())
            {
                this.session.ShowNotification("Converter Queue Empty");
            }

            // The computer shuts down only when the queue is empty and the session's shutdown
            // setting is on.
            if (this.session.IsQueueEmpty() && this.session.GetShutdownWhenDone())
            {
                PowerControl.Shutdown();
            }
        }
    }
}

/*
 * Ties one queued conversion item to its device profile, its encoder flow and a shell process
 * runner, and relays calls between them, the GUI bridge and the application controller. The
 * constructor resolves the profile from the item's key and asks EncoderFlowFactory for the flow
 * that profile names. Only after both steps succeed does it create the runner, and it stops early
 * if any step yields null. Task numbers and console lines then go to the flow, process control
 * goes to the runner, and text goes to the bridge.
 */
using Zalnetra.Core;
using Zalnetra.Conversion;
using Zalnetra.Conversion.Video;
using Zalnetra.Conversion.Video.EncoderFlows;
using Zalnetra.Conversion.Video.EncoderFlows.iPod;

using Zalnetra.ShellProcess;

namespace Zalnetra.Conversion.Video
{
    class EncodingJob
    {
        private ConversionBridge gui;
        private AppController controller;
        private ConversionJob conversionJob;
        private EncodingOptions options;
        private ConversionProcess shellRunner;
        private EncoderBase encoderFlow;
        private bool canceled;

        /// <summary>
        /// Each early return leaves the later fields null: no queue item leaves options, flow and
        /// runner unset; no profile leaves flow and runner unset; no flow leaves the runner unset.
        /// Methods that use the flow or runner need a job whose construction passed every step.
        /// </summary>
        public EncodingJob(ConversionBridge zalnetraGUI, AppController zalnetra, ConversionJob queueItem)
        {
            gui = zalnetraGUI;
            controller = zalnetra;
            conversionJob = queueItem;
            canceled = false;
            if (conversionJob == null)
                return;

            options = zalnetra.GetProfile( conversionJob.GetDeviceProfileKey());
            if (options == null)
                return;

            // Passing this gives the new flow a reference back to the job; a name the factory does
            // not know gives null and ends construction here.
            encoderFlow = Zalnetra.Conversion.Video.EncoderFlows.EncoderFlowFactory.CreateFlow(options.GetEncoderFlow(), this);
            if (encoderFlow == null)
                return;

            // Created last, so a non-null runner implies the profile and flow are both set.
            shellRunner = new ConversionProcess(this);




        }

        public ConversionBridge GetGui()
        {
            return gui;
        }

        public void AddOutputLine(string line)
        {
            gui.ShowDialog(line);
        }

        public void SetStatus(string status)
        {
            gui.ShowNotice(status);
        }


        /// <summary>
        /// ShowInfo and ShowWarning both end in ShowTip, so the bridge cannot tell the two kinds
        /// apart.
        /// </summary>
        public void ShowInfo(string message)
        {
            gui.ShowTip(message);
        }


        public void ShowWarning(string message)
        {
            gui.ShowTip(message);
        }

        public void ShowDetails(string title, string text, string detail, string extra)
        {
            gui.ApplyFilter(title, text, detail, extra);
        }


        /// <summary>
        /// The task number is passed to the flow unchanged, so the flow alone decides which
        /// executable each task runs.
        /// </summary>
        public string GetExecutable(int task)
        {
            return  encoderFlow.getExecutable(task);
        }

        public string GetExecutableArguments(int task)
        {
            return encoderFlow.getExecutableArguements(task);
        }


        /// <summary>
        /// Stops nothing in this object; it asks the controller to start its next conversion.
        /// </summary>
        public void StopEngine()
        {
            controller.StartNextConversion();
        }

        /// <summary>
        /// This and the query methods below return the controller's answers unchanged from methods
        /// with different names, so read the call, not the wrapper's name, to know what true means.
        /// </summary>
        public bool IsEngineBusy()
        {
            return controller.IsConverterIdle();
        }

        public bool IsEngineReady()
        {
            return controller.IsWindowBusy();
        }

        public string GetEngineStatus()
        {
            return controller.GetDefaultFormat();
        }

        public string GetWorkingDirectory()
        {
            return controller.GetWorkFolder();
        }

        public string ResolveEnginePath(string name, string extension)
        {
            return controller.GetOutputPath(name, extension);
        }

        public EncodingOptions GetProfile()
        {
            return options;
        }

        public ConversionJob GetQueueItem()
        {
            return conversionJob;
        }


        /// <summary>
        /// Console output is not interpreted here; the task number and source tag are passed along
        /// with each line.
        /// </summary>
        public void HandleConsoleLine(int task, string line, string source)
        {
            encoderFlow.ParseConsoleLine(task, line, source);
        }


        public bool CanStartEncoding()
        {
            return controller.IsIpodEnabled();
        }


        public bool IsEngineIdle()
        {
            return controller.IsAppleTvEnabled();
        }

        public bool HasEngineError()
        {
            return controller.IsPspEnabled();
        }

        public string GetEngineLog()
        {
           return controller.NextPspCounter();

           
        }

        public int ChangeFlowState(int state)
        {
            return encoderFlow.ChangeState(state);
        }

        public void RunProcess(int task)
        {
            shellRunner.Advance(task);
        }

        /// <summary>
        /// The flag is set before the runner is told to cancel, so any WriteGuiOutput call made
        /// while Cancel runs, or after it, is already ignored; nothing here clears the flag again.
        /// </summary>
        public void CancelEncoding()
        {
            canceled = true;
            shellRunner.Cancel();
        }

        public void NotifyCanceled()
        {
            encoderFlow.CanceledEncoding();
        }

        public void NotifyFinished()
        {
            encoderFlow.FinishedEncoding();
        }


        public void SendInput(string input)
        {
            shellRunner.SendInput(input);
        }


        public string GetGuiTitle()
        {
            return gui.GetLastFolder();
        }


        public string GetGuiStatus()
        {
           return gui.GetLastPath();
        }

        public void RefreshGui()
        {
            gui.ResetUi();
        }


        public void SetGuiTitle(string value)
        {
            gui.SetHeader(value);
        }

        public void SetGuiProgress(int value)
        {
            gui.SetCount(value);
        }

        public void SetGuiLabel(string value)
        {
            gui.SetTime(value);
        }
        public void SetGuiMessage(string value)
        {
            gui.SetSize(value);
        }

        public void SetGuiDetail(string value)
        {
            gui.SetCodecName(value);
        }

        public void SetGuiWarning(string value)
        {
            gui.SetFormatName(value);
        }

        public void ShowGuiError(string value)
        {
            gui.SetDurationText(value);
        }

        /// <summary>
        /// This is the only UI relay that checks the cancel flag; the other setters still reach the
        /// bridge after a cancel.
        /// </summary>
        public void WriteGuiOutput(string value)
        {
            if (canceled)
                return;
            gui.SetNote(value);
        }

        public void AppendGuiOutput(string value)
        {
            gui.SetFooter(value);
        }

        public void ShowGuiNotice(string value)
        {
            gui.ShowMessage(value);
        }

   
    }
}

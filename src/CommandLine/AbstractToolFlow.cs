/*
 * Connects a command-line tool item to a flow object chosen by the item's name, and to a process
 * runner built around this session. ToolSession forwards executable lookups, state changes,
 * console line parsing, cancel and finish to that flow. It routes log, status, error and row text
 * to the GUI bridge, and readiness and folder queries to the app controller. WriteLine passes text
 * to the runner. A session must be built with a non-null item whose name yields a flow before any
 * of the forwarding methods are used.
 */
using System.Windows.Forms;
using Zalnetra.Core;

namespace Zalnetra.CommandLine {
	/// <summary>
	/// Contract for a tool-specific flow: the session passes each call the integer state it
	/// received unchanged, and ChangeState's int result goes straight back to the session's caller.
	/// </summary>
	abstract class ToolHandler {

		public abstract string getExecutable(int state);
		public abstract string getExecutableArguements(int state);
		public abstract int ChangeState(int state);
		public abstract void ParseConsoleLine(int state, string filename, string line);
		public abstract void Canceled();
		public abstract void Finished();

	}

	class ToolSession {
		private ConversionBridge m_zalnetraGUI;
		private AppController m_zalnetra;
		private CommandLineItem m_toolItem;
		private ShellProcess.ConversionRunner m_process;
		private ToolHandler m_toolFlow;
		/// <summary>
		/// The constructor stops early on a null item, or when the factory returns no flow for the
		/// item's name; in either case no runner is created, so calling a method that forwards to
		/// m_toolFlow or m_process then throws NullReferenceException.
		/// </summary>
		public ToolSession(ConversionBridge zalnetraGUI, AppController zalnetra, CommandLineItem toolItem)
		{
			this.m_zalnetraGUI = zalnetraGUI;
			this.m_zalnetra = zalnetra;
			this.m_toolItem = toolItem;
			if (m_toolItem == null) return;
			this.m_toolFlow = ToolFlows.ToolFlowFactory.LoadToolFlow(m_toolItem.getName(), this);
			if (m_toolFlow == null) return;
			this.m_process = new ShellProcess.ConversionRunner(this);
		}

		public ConversionBridge GetGui(){
			return this.m_zalnetraGUI;
		}

		public void Log(string fileSelectionLine)
		{
			m_zalnetraGUI.ShowDialog(fileSelectionLine);
		}

		public void ShowStatus(string fileSelectionLine)
		{
			m_zalnetraGUI.ShowTip(fileSelectionLine);
		}

		/// <summary>
		/// Errors and warnings both go to ShowDetail, so the GUI shows them the same way.
		/// </summary>
		public void ReportError(string fileSelectionLine)
		{
			m_zalnetraGUI.ShowDetail(fileSelectionLine);
		}

		public void ReportWarning(string fileSelectionLine)
		{
			m_zalnetraGUI.ShowDetail(fileSelectionLine);
		}

		public void ShowMessage(string col1, string col2, string col3, string col4)
		{
			m_zalnetraGUI.ApplyFilter(col1, col2, col3, col4);
		}

		public string GetExecutable(int state){
			return this.m_toolFlow.getExecutable(state);
		}

		public string GetExecutableArguments(int state){
			return this.m_toolFlow.getExecutableArguements(state);
		}

		public void Initialize() {
		}

		/// <summary>
		/// Ready means the controller reports its converter as idle.
		/// </summary>
		public bool IsReady() {
			return this.m_zalnetra.IsConverterIdle();
		}

		public string GetWorkFolder() {
			return this.m_zalnetra.GetWorkFolder();
		}

		public string GetPriority() {
			return this.m_zalnetra.GetDefaultFormat();
		}

		public CommandLineItem GetToolItem(){
			return this.m_toolItem;
		}

		public void ParseConsoleLine(int state, string filename, string line){
			this.m_toolFlow.ParseConsoleLine(state, filename, line);
		}

		public int ChangeState(int state) {
			return this.m_toolFlow.ChangeState(state);
		}

		/// <summary>
		/// The process runner asks the flow which state follows the given one and runs it.
		/// </summary>
		public void SetProgress(int state){
			this.m_process.SetCurrentStep(state);
		}

		public void Start(){
		}

		public void Cancel(){
			this.m_toolFlow.Canceled();
		}

		public void Finish(){
			this.m_toolFlow.Finished();
		}

		/// <summary>
		/// The text goes to the running process through the runner, not to the GUI.
		/// </summary>
		public void WriteLine(string fileSelectionLine) {
			this.m_process.SendInput(fileSelectionLine);
		}

		public string GetGuiVersion() {
			return this.m_zalnetraGUI.GetLastPath();
		}

		/// <summary>
		/// Adds a seven-column row to the main form's job list through the bridge.
		/// </summary>
		public void AddQueueItem(string fileFullpath, string videoFormat, string fileDestination, string fileProgress, string fileStatus, string fileSize, string fileSubtitle) {
			this.m_zalnetraGUI.GetMainForm().AddJobRow(fileFullpath,videoFormat,fileDestination,fileProgress,fileStatus,fileSize,fileSubtitle);
		}
	}
}

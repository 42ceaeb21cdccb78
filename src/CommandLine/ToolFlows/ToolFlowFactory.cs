using Zalnetra.CommandLine.ToolFlows.Tools;

namespace Zalnetra.CommandLine.ToolFlows
{
    /// <summary>
    /// Maps a tool item's name to the flow that runs it. An unknown name yields null.
    /// </summary>
    class ToolFlowFactory
    {
        private const string MEDIAINFO_VIDEO_LENGTH = "MediaInfo Video Length";
        private const string ADD_FILE_TO_ITUNES = "Add File To iTunes";

        public static ToolHandler LoadToolFlow(string toolName, ToolSession session)
        {
            if (toolName == MEDIAINFO_VIDEO_LENGTH)
                return new MediaInfoToolFlow(session);

            if (toolName == ADD_FILE_TO_ITUNES)
                return new AddToItunesToolFlow(session);

            return null;
        }
    }
}

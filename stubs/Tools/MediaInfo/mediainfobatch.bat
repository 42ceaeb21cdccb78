#!/bin/sh
# Stands in for Tools\MediaInfo\mediainfobatch.bat, the Windows batch file the flows run as
#   mediainfobatch.bat "<MediaInfo.exe>" "<parameters.txt>" "<video>"
# It runs MediaInfo with the parameters file as the output template (PlayTime=, Width=, Height=,
# AspectRatio=, FrameRate= lines), then MediaInfo's version, whose first line "MediaInfo Command
# line, " tells the flows that the properties are complete. The paths arrive Windows-style, so
# backslashes become slashes.
mediainfo=$(printf '%s' "$1" | tr '\\' '/')
parameters=$(printf '%s' "$2" | tr '\\' '/')
video=$(printf '%s' "$3" | tr '\\' '/')
"$mediainfo" --Inform="file://$parameters" "$video"
"$mediainfo" --Version

/*
 * Holds a video file's path, file name, format, size and date as plain strings, with the file name
 * taken from the path once at construction and each value readable and replaceable afterwards
 * through get and set pairs.
 */
using Zalnetra.ShellProcess;

namespace Zalnetra.Library.Video {
	public class VideoFile 
	{
	    private string pathname;
	    private string filename;
	    private string format;
	    private string size;
	    private string date;
	    
	    /// <summary>
	    /// Format, size and date are stored exactly as passed in, with no parsing or checks.
	    /// </summary>
	    public VideoFile(string path, string format, string size, string date)
	    {
	        this.pathname = path;
	        // The file name is derived from the path only here, so a later SetPath leaves it at
	        // its earlier value.
	        this.filename = FileDeleter.GetFileName(path);
	        this.format = format;
	        this.size = size;
	        this.date = date;     
	    }

		/*
		 *	The following methods describe retrieving and setting the values
		 *	held for this video file
		 */       
	    public string GetPath()
	    {
	        return this.pathname;
	    }

	    public string GetFileName()
	    {
	        return this.filename;
	    }
	    
	    public string GetFormat()
	    {
	        return this.format;
	    }
	    
	    public string GetSize()
	    {
	        return this.size;
	    }
	    
	    public string GetDate()
	    {
	        return this.date;
	    } 
	    
	    public void SetPath(string name)
	    {
	        this.pathname = name;
	    }

	    public void SetFileName(string name)
	    {
	        this.filename = name;
	    } 
	        
	    public void SetFormat(string name)
	    {
	        this.format = name;
	    } 
	    
	    public void SetSize(string name)
	    {
	        this.size = name;
	    } 
	    
	    public void SetDate(string name)
	    {
	        this.date = name;
	    }  
	}
}

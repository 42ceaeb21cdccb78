using System;

namespace Zalnetra.Conversion.Video
{
    /// <summary>
    /// Represents a collection of Jobs in the queue.
    /// </summary>
    class ProfileList2
    {
        /// <summary>
        /// Untyped list; every element is a ConversionJob, and the casts in GetItem, UpdateItem,
        /// MoveUp and MoveDown rely on that.
        /// </summary>
        private System.Collections.ArrayList jobs;

        public ProfileList2()
        {
            jobs = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Is the jobs queue empty
        /// </summary>
        public bool IsEmpty()
        {
            // A newly constructed queue reports empty.
            if (jobs.Count > 0)
                return false;

            return true;
        }
        /// <summary>
        /// Gets a job based its location in the queue.
        /// </summary>
        /// <param name="index">Index of the job to get.</param>
        public ConversionJob GetItem(int index)
        {
            return (ConversionJob)jobs[index];
        }
        /// <summary>
        /// Adds a job to the end of the job queue.  This overload does not take into account advanced features.
        /// </summary>
        /// <param name="name">Name of the job to add.</param>
        /// <param name="sourceFile">Name of the source file of the job.</param>
        /// <param name="profile">Conversion profile of the job.</param>
        public ConversionJob AddItem(string name, string sourceFile, string profile)
        {
            // The job is always appended at the end, and the returned reference is the same object
            // stored in the queue.
            ConversionJob job = new ConversionJob(name, sourceFile, profile);
            jobs.Add(job);
            return job;
        }
        /// <summary>
        /// Adds a job to the end of the job queue, taking into account advanced features.
        /// </summary>
        /// <param name="name">Name of the job to add.</param>
        /// <param name="sourceFile">Name of the source file of the job.</param>
        /// <param name="profile">Conversion profile of the job.</param>
        /// <param name="outputDir">Advanced Feature Output Folder</param>
        public ConversionJob AddItem(string name, string sourceFile, string profile, string outputDir)
        {
            ConversionJob job = new ConversionJob(name, sourceFile, profile, outputDir);
            jobs.Add(job);
            return job;
        }

        /// <summary>
        /// Changes the stored job in place, so any reference returned earlier by AddItem sees the
        /// new device, profile and title.
        /// </summary>
        public void UpdateItem(int index, string device, string profile, string title)
        {
            ConversionJob job = (ConversionJob)jobs[index];
            job.SetDevice(device);
            job.SetProfile(profile);
            job.SetTitle(title);
        }
        /// <summary>
        /// Removes a job from the queue.
        /// </summary>
        /// <param name="index">Index of the job to remove.</param>
        public void RemoveItem(int index)
        {
            jobs.RemoveAt(index);
        }
        /// <summary>
        /// Moves a Job up.
        /// </summary>
        /// <param name="index">Index of the job to move up.</param>
        public void MoveUp(int index)
        {
            // The index must be from 1 to Count-1. The removal happens before the insert, so
            // MoveUp(2) puts the job at 1 and the job that was at 1 ends up at 2.
            ConversionJob job = (ConversionJob)jobs[index];
            jobs.RemoveAt(index);
            jobs.Insert(index - 1, job);
        }
        /// <summary>
        /// Moves a Job down.
        /// </summary>
        /// <param name="index">Index of the job to move down.</param>
        public void MoveDown(int index)
        {
            // The index must be at most Count-2. After RemoveAt the list is one shorter, so with 3
            // jobs MoveDown(1) inserts at 2, the new end, while MoveDown(2) would insert at 3 past
            // a count of 2 and throw.
            ConversionJob job = (ConversionJob)jobs[index];
            jobs.RemoveAt(index);
            jobs.Insert(index + 1, job);
        }


    }

    public class DeviceInfo
    {
        private string name;
        private bool active;

        public DeviceInfo()
        {
        }

        public DeviceInfo(string name, bool active)
        {
            this.name = name;
            this.active = active;
        }

        public string GetDeviceName()
        {
            return name;
        }

        public bool IsActive()
        {
            return active;
        }

    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using SymeBex.Settings;

namespace SymeBex
{
    /// <summary>
    /// The complete diveLog
    /// </summary>
    public class SoldeNiaDiveLog : IDisposable
    {
        /// <summary>
        /// This class owns the saver and disposes it in Dispose.
        /// </summary>
        private SoldeNiaSaveDiveLog save;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoldeNiaDiveLog"/> class.
        /// </summary>
        /// <param name="name">The name of the dive.</param>
        public SoldeNiaDiveLog(string name)
        {
            DiveName = name;
            // The saver and the empty set list must both exist before LoadDive, which passes this
            // instance to the saver.
            save = new SoldeNiaSaveDiveLog(name);
            DiveSets = new List<DiveSet>();
            // Constructing a log therefore reads stored data for this dive name.
            LoadDive();
        }
        /// <summary>
        /// Finalizes an instance of the <see cref="SoldeNiaDiveLog"/> class.
        /// </summary>
        ~SoldeNiaDiveLog()
        {
            Dispose(true);
        }

        /// <summary>
        /// Gets the name of the dive.
        /// </summary>
        public string DiveName { get; private set; }

        /// <summary>
        /// Gets the latest set of divelogs
        /// </summary>
        public DiveSet CurrentSet { get; private set; }

        /// <summary>
        /// Gets the dive sets.
        /// </summary>
        public List<DiveSet> DiveSets { get; private set; }

        /// <summary>
        /// Creates a new divelog.
        /// </summary>
        public void CreateSet()
        {
            // The ID is one past the highest, e.g. with sets 0 and 2 present the new set gets ID 3,
            // so it never takes the ID of a set that is kept.
            var set = new DiveSet(DiveSets.Select(s => s.ID + 1).DefaultIfEmpty(0).Max());
            DiveSets.Add(set);
            // Every new set becomes the current set.
            CurrentSet = set;
        }

        /// <summary>
        /// Gets the divelog-set with the given id.
        /// </summary>
        /// <param name="id">The (zero based) index in the list of divelog-sets.</param>
        /// <returns>diveset with the given id</returns>
        public DiveSet GetSet(int id)
        {
            // This matches on ID, not on list position, so after a deletion an ID and its index
            // can differ.
            var result =
                from diveSet in DiveSets
                where diveSet.ID == id
                select diveSet;

            // First throws InvalidOperationException when no set has the id. If several sets share
            // an id, the first in list order is returned.
            return result.First();
        }

        /// <summary>
        /// Deletes the divelogset with the given id
        /// </summary>
        /// <param name="id">The (zero based) index in the list of divelog-sets.</param>
        public void DeleteSet(int id)
        {
            // An unknown id throws from GetSet. The remaining sets keep their IDs.
            DiveSets.Remove(GetSet(id));
        }

        /// <summary>
        /// Saves the dive and its divelogs.
        /// </summary>
        public void SaveDive()
        {
            // The saver receives the whole log, not just the current set.
            save.SaveDiveLog(this);
        }

        /// <summary>
        /// Loads the logged divedata.
        /// </summary>
        public void LoadDive()
        {
            save.LoadDiveLog(this);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the logdata.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the logdata.
        /// </returns>
        public override string ToString()
        {
            // Each set lists its ID, then its videos, then its events, with "\n" line endings.
            // Date uses the default DateTime formatting, which depends on the current culture.
            string result = "";
            foreach(var set in DiveSets){
                result += "Set ID: " + set.ID + "\n";
                result += "Videos:\n";
                foreach(var video in set.DiveVideos){
                    result += "Name: " + video.VideoName + " Source: " + video.VideoSource + "\n";
                }
                result += "Events:\n";
                foreach(var elog in set.DiveEvents){
                    result += "Title: " + elog.Title + "\n";
                    result += "Description: " + elog.Description + "\n";
                    result += "DateTime: " + elog.Date + "\n";
                    result += "Time: " + elog.Time + "\n";
                    result += "IsAnomaly: " + elog.IsAnomaly + "\n";
                }
                
            }
            return result;
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="T:SymeBex.SoldeNiaDiveLog"/> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="dispose">if set to <c>true</c> [dispose].</param>
        protected virtual void Dispose(bool dispose)
        {
            // Only the true branch does any work.
            if (dispose)
            {
                Dispose();
                GC.SuppressFinalize(this);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Disposing the log only disposes the saver. The set lists are left as they are.
            save.Dispose();
        }

        #endregion
    }

    /// <summary>
    /// Set which contains video- and anomalydata
    /// </summary>
    public class DiveSet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiveSet"/> class.
        /// </summary>
        /// <param name="id">The set id.</param>
        public DiveSet(int id)
        {
            // Both lists start empty, so they are non-null unless a caller replaces them through
            // the public setters.
            ID = id;
            DiveVideos = new List<DiveVideo>();
            DiveEvents = new List<DiveEvent>();
        }

        /// <summary>
        /// Gets the set ID.
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// Gets or sets the set videos.
        /// </summary>
        public List<DiveVideo> DiveVideos { get; set; }

        /// <summary>
        /// Gets or sets the dive events.
        /// </summary>
        public List<DiveEvent> DiveEvents { get; set; }

        /// <summary>
        /// Adds the video to current dive-set.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="videoSource">The source.</param>
        public void AddVideo(string name, int videoSource)
        {
            // Videos are appended in call order, with no duplicate check.
            DiveVideos.Add(new DiveVideo(name, videoSource));
        }

        /// <summary>
        /// Adds the dive event to current dive set.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="date">The date when the event got logged.</param>
        /// <param name="time">The divetime in milliseconds when the event got logged.</param>
        /// <param name="isAnomaly">if set to <c>true</c> [is anomaly].</param>
        public void AddEvent(string title, string description, DateTime date, int time, bool isAnomaly)
        {
            // Time is the dive time in milliseconds as an int. Date is the logging date.
            DiveEvents.Add(new DiveEvent(title, description, date, time, isAnomaly));
        }
    }

    /// <summary>
    /// A single divevideo.
    /// </summary>
    public class DiveVideo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiveVideo"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="videoSource">The video source.</param>
        public DiveVideo(string name, int videoSource)
        {
            VideoName = name;
            VideoSource = videoSource;
        }

        /// <summary>
        /// Gets the name of the video.
        /// </summary>
        public string VideoName { get; private set; }

        /// <summary>
        /// Gets the video source.
        /// </summary>
        public int VideoSource { get; private set; }
    }

    /// <summary>
    /// A single logged event.
    /// </summary>
    public class DiveEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiveEvent"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="date">The date of logging.</param>
        /// <param name="time">The dive-time.</param>
        /// <param name="isAnomaly">if set to <c>true</c> [is anomaly].</param>
        public DiveEvent(string title, string description, DateTime date, int time, bool isAnomaly)
        {
            Title = title;
            Description = description;
            Date = date;
            Time = time;
            IsAnomaly = isAnomaly;
        }

        /// <summary>
        /// Gets the title of the event.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets the time in milliseconds.
        /// </summary>
        public int Time { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is anomaly.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is anomaly; otherwise, <c>false</c>.
        /// </value>
        public bool IsAnomaly { get; private set; }
    }
}

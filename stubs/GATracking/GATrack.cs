// Stand-in for the outside analytics client: the analytics service can't be had here,
// so it sends nothing and writes each event as one line through System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace GATracking
{
    public enum Setup
    {
        Setup
    }

    public class GATrack
    {
        private readonly string _nameProgram;

        public GATrack(string nameProgram, string trackingId, string clientId, string host)
        {
            _nameProgram = nameProgram;
        }

        public void Setup(Setup setup)
        {
            Trace.WriteLine(string.Format("{0}: {1}", _nameProgram, setup));
        }

        public void Error(Exception exception)
        {
            Trace.WriteLine(string.Format("{0}: {1}", _nameProgram, exception.Message));
        }
    }
}

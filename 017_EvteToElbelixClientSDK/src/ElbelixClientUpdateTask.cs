/*
 * Pairs an auto-update action with an integer progress value. Both start at their type defaults
 * and change only through the setters, which accept any value.
 */
using System;

namespace EvteTo.Elbelix.Client.SDK
{
    public class ElbelixClientUpdateTask
    {
        private ElbelixAutoUpdateAction mAction;
        private int mProgress;

        public ElbelixClientUpdateTask()
        {
        }

        public virtual ElbelixAutoUpdateAction Action
        {
            get { return mAction; }
            set { mAction = value; }
        }

        public virtual int Progress
        {
            get { return mProgress; }
            set { mProgress = value; }
        }
    }
}

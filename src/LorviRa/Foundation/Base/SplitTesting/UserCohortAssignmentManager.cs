using System;
using UnityEngine;

namespace LorviRa.Foundation.Base.SplitTesting
{
    /// <summary>
    /// Holds the user's split test cohort; CohortAssignmentManagerPersistentLoader saves and
    /// restores it. A cohort is asked for only while none is assigned.
    /// </summary>
    public class UserCohortAssignmentManager : Service
    {
        private const int notAssigned = -1;

        private readonly SplitTestServerCommunicator communicator;
        private int assignedCohortVersion = notAssigned;

        public UserCohortAssignmentManager(SplitTestServerCommunicator communicator)
        {
            this.communicator = communicator;
        }

        public int AssignedCohortVersion()
        {
            return assignedCohortVersion;
        }

        public void SetAssignedCohortVersion(int cohortVersion)
        {
            assignedCohortVersion = cohortVersion;
        }

        /// <summary>
        /// onDone always runs, also when the server can't be reached: the user then stays without a
        /// cohort and is asked for again on the next start.
        /// </summary>
        public void ManageUserCohort(Action onDone)
        {
            if (assignedCohortVersion != notAssigned)
            {
                onDone();
                return;
            }

            communicator.RequestCohort(cohortVersion =>
            {
                Debug.Log("Assigned cohort: " + cohortVersion);
                SetAssignedCohortVersion(cohortVersion);
                onDone();
            }, () =>
            {
                Debug.LogWarning("Couldn't get a cohort from the split test server");
                onDone();
            });
        }
    }
}

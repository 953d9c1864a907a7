/*
 * Serializable progress flags; isFirstRun starts true and all the others start false.
 */
using System;
using TelreTro;

[Serializable]
public class TutorialStatus : Base
{
    public bool isFirstRun = true;
    public bool isLevelOnePassed;
    public bool isLevelTwoPassed;
    public bool isLevelThreePassed;
    public bool isLevelThreeTutorialPassed;
    public bool isLevelFourPassed;
}

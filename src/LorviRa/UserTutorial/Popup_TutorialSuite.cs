/*
 * Steps through a list of tutorial pages, showing one at a time, and runs a finish callback after
 * the last page. Its own Back override is empty, so the popup closes only when GoToNextPage moves
 * past the end.
 */
using System;
using System.Collections.Generic;
using TelreTro;
using UnityEngine;

namespace LorviRa.UserTutorial
{
    public class Popup_TutorialSuite : GameState
    {

        public List<TutorialPage> pages;
        int currentPageIndex = -1;
        Action onTutorialFinished = () => { };

        public void Setup(Action onTutorialFinished)
        {
            this.onTutorialFinished = onTutorialFinished;
            foreach (var page in pages)
            {
                page.Setup(this);
            }
            // pages must hold at least one page, since GoToPage(0) indexes the list directly.
            GoToPage(0);
        }

        private void GoToPage(int index)
        {
            currentPageIndex = index;
            CurrnetPage().Show();
        }

        public void GoToNextPage()
        {
            if (currentPageIndex >= 0)
            {
                CurrnetPage().Hide();
            }
            currentPageIndex++;
            // With 3 pages, advancing from index 2 hides page 2, moves to 3, and finishes instead
            // of showing a page.
            if (currentPageIndex >= pages.Count)
            {
                onTutorialFinished();
                base.Back();
            }
            else
            {
                CurrnetPage().Show();
            }
        }

        TutorialPage CurrnetPage() => pages[currentPageIndex];

        public override void Back()
        {
        }
    }
}

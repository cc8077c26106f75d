// Stand-in for the ScrollSnapRect paged scroll view: keeps the page state (nothing scrolls); the
// StartPage message turns to the starting page.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
    public static int startingPage;
    public static int _currentPage;

    void StartPage() { _currentPage = startingPage; }
}

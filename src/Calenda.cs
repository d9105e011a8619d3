/*
 * Runs the game clock. Real time, scaled by TimeScale, builds up until each 5-second day passes;
 * then the clock raises the day event and rolls days into months and months into years. Each month
 * lasts 15 days and there are 8 months in the Months array, so a year has 120 days. Other systems
 * subscribe to the static events, and the static getters read the single instance, so it must
 * exist before they are used.
 */
using UnityEngine;

public class Calenda : MonoBehaviour
{
    public static Calenda Instance { get; private set; }

    public static readonly string[] Months = new string[]
    {
        "Gecko", "BlueNight", "Krummple", "Dank", "Xiphos", "Bodelcome", "Finnja", "Blahaj"
    };

    public const float SecondsPerDay = 5f;
    public const int DaysPerMonth = 15;

    [SerializeField] private int year = 1;
    [SerializeField] private int monthIndex = 0;
    [SerializeField] private int day = 1;

    private float dayTimer = 0f;

    public static float TimeScale { get; private set; } = 1f;

    public static event System.Action OnDayChanged;
    public static event System.Action OnMonthChanged;
    public static event System.Action OnYearChanged;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (!Globals.IsActive) return;

        // With TimeScale 500 and a 0.02 s frame, dayTimer grows by 10, so the loop below passes
        // two days in that frame.
        dayTimer += Time.deltaTime * TimeScale;
        // At high time scales several days can pass in one frame, so dayTimer stays below a day.
        while (dayTimer >= SecondsPerDay)
        {
            dayTimer -= SecondsPerDay;
            AdvanceDay();
        }
    }

    private void AdvanceDay()
    {
        day++;

        // Listeners run before any month or year change for this step is applied.
        OnDayChanged?.Invoke();

        if (day > DaysPerMonth)
        {
            day = 1;
            AdvanceMonth();
        }
    }

    private void AdvanceMonth()
    {
        monthIndex++;

        // On a year rollover, OnYearChanged fires before OnMonthChanged.
        if (monthIndex >= Months.Length)
        {
            monthIndex = 0;
            year++;
            OnYearChanged?.Invoke();
        }

        OnMonthChanged?.Invoke();
    }

    public static int Year => Instance.year;
    public static int Day => Instance.day;
    public static int MonthIndex => Instance.monthIndex;
    public static string MonthName => Months[Instance.monthIndex];
    public static float DayProgress => Instance.dayTimer / SecondsPerDay;

    public static string GetFormattedDate()
    {
        return $"Day {Day} of {MonthName}, Year {Year}";
    }

    /// <summary>
    /// Out-of-range parts are clamped: SetDate(0, 9, 20) gives year 1, month 7 and day 15, and the
    /// day restarts with zero progress.
    /// </summary>
    public static void SetDate(int newYear, int newMonthIndex, int newDay)
    {
        Instance.year = Mathf.Max(1, newYear);
        Instance.monthIndex = Mathf.Clamp(newMonthIndex, 0, Months.Length - 1);
        Instance.day = Mathf.Clamp(newDay, 1, DaysPerMonth);
        Instance.dayTimer = 0f;
    }

    public static void SetTimeScale(float scale)
    {
        // A scale of 0 stops the clock, since dayTimer then no longer grows.
        TimeScale = Mathf.Clamp(scale, 0f, 500f);
        Debug.Log($"Time scale set to {TimeScale}x");
    }
}

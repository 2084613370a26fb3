/*
 * Builds and reads daily-note titles. The UI culture comes from the `locale` setting or the OS,
 * picks a pattern list by language, and formatting always uses the Gregorian calendar.
 * `ParseAnyTitle` reverses this by trying every language's list. ISO helpers use the invariant
 * culture, so stored dates do not depend on the user's settings.
 */
using System.Globalization;

namespace SoldaNex;

internal static class DailyNoteFormat
{
    public const string AssignedDateKey = "daily_date";

    /// <summary>
    /// The first entry of each list is the default title pattern; `EEEE` is rewritten to `dddd`
    /// before .NET sees it.
    /// </summary>
    public static readonly string[] KoPatterns =
        ["yyyy년 M월 d일", "yyyy년 M월 d일 EEEE", "yyyy-MM-dd", "yyyy. M. d."];
    public static readonly string[] JaPatterns =
        ["yyyy年M月d日", "yyyy年M月d日 EEEE", "yyyy-MM-dd", "yyyy/M/d"];
    public static readonly string[] EnPatterns =
        ["MMMM d, yyyy", "EEEE, MMMM d, yyyy", "yyyy-MM-dd", "M/d/yyyy"];

    /// The UI language as a culture. An explicit locale setting wins; empty → the OS UI language.
    /// An unknown locale also falls back to the OS UI language.
    public static CultureInfo ResolvedCulture(AppSettings settings)
    {
        // Whitespace-only values count as empty after `Trim`.
        var explicitLocale = settings.GetString("locale", "").Trim();
        if (explicitLocale.Length == 0)
            // No chosen UI language — the machine's.
            return CultureInfo.CurrentUICulture;
        // Names .NET does not recognise throw `CultureNotFoundException` and fall back to the OS
        // language.
        try { return CultureInfo.GetCultureInfo(explicitLocale); }
        catch (CultureNotFoundException) { return CultureInfo.CurrentUICulture; }
    }

    /// Pattern list for `culture`. A regional variant (ko-KR, ja-JP) is matched via its language,
    /// everything else gets the English patterns.
    public static string[] PatternsFor(CultureInfo culture) => culture.TwoLetterISOLanguageName switch
    {
        "ko" => KoPatterns,
        "ja" => JaPatterns,
        _ => EnPatterns
    };

    /// The explicit date format setting when it is not empty; otherwise the first pattern of the
    /// UI language.
    public static string ResolvedPattern(AppSettings settings)
    {
        var explicitPattern = settings.GetString("daily_note_date_format", "");
        // Unlike the locale, this value is not trimmed before use.
        if (!string.IsNullOrEmpty(explicitPattern)) return explicitPattern;
        // For example, locale `en-GB` has language `en`, so the default is `MMMM d, yyyy`.
        return PatternsFor(ResolvedCulture(settings))[0];
    }

    /// The pattern spelling for .NET: ICU's full weekday name `EEEE` is `dddd`.
    private static string ToNet(string icuPattern) => icuPattern.Replace("EEEE", "dddd");

    /// Renders `day` with an ICU-style pattern in `culture`, always on the Gregorian calendar.
    public static string Format(DateTime day, string icuPattern, CultureInfo culture) =>
        day.ToString(ToNet(icuPattern), Gregorian(culture));

    /// The culture itself when it already uses the Gregorian calendar; otherwise a copy with the
    /// Gregorian calendar substituted, or the invariant culture when no such copy can be made.
    internal static CultureInfo Gregorian(CultureInfo culture)
    {
        // Cultures such as th-TH default to a non-Gregorian calendar and take the copy path.
        if (culture.DateTimeFormat.Calendar is GregorianCalendar) return culture;
        try
        {
            // Cached cultures are read-only, so the calendar is set on a writable clone; the
            // setter throws when the culture does not list the Gregorian calendar as an option.
            var copy = (CultureInfo)culture.Clone();
            copy.DateTimeFormat.Calendar = new GregorianCalendar();
            return copy;
        }
        catch { return CultureInfo.InvariantCulture; } // a culture that cannot take the Gregorian calendar
    }

    /// The note title for one calendar day.
    public static string Title(DateTime day, AppSettings settings) =>
        Format(day, ResolvedPattern(settings), ResolvedCulture(settings));

    /// The day a title names, tried against every language's patterns; null when none matches.
    public static DateTime? ParseAnyTitle(string title)
    {
        // Tried in order ko, ja, en, and the first match wins; `yyyy-MM-dd` appears in every list,
        // so ISO titles are taken by the Korean entry, with the same date.
        ReadOnlySpan<(string[] Patterns, CultureInfo Culture)> spans =
        [
            (KoPatterns, CultureInfo.GetCultureInfo("ko-KR")),
            (JaPatterns, CultureInfo.GetCultureInfo("ja-JP")),
            (EnPatterns, CultureInfo.GetCultureInfo("en-US")),
        ];
        foreach (var (patternGroup, culture) in spans)
            foreach (var pattern in patternGroup)
                if (DateTime.TryParseExact(title, ToNet(pattern), culture,
                                           DateTimeStyles.None, out var d))
                    return d.Date;
        return null;
    }

    /// Culture-invariant so the JSON payload does not carry a Buddhist-year string under th-TH settings.
    public static string IsoString(DateTime day) => day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    /// Invariant parse of an ISO date; null when it is not one.
    public static DateTime? FromIso(string iso) =>
        DateTime.TryParseExact(iso, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)
        ? d.Date
        : null;
}

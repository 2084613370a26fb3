/*
 * Tests DailyNoteFormat: daily titles from a chosen format or from the UI language's first
 * pattern, Gregorian output for every culture, and reading titles in several languages back to a
 * day. It also checks the ISO round-trip and that the locale given to the core reaches the
 * settings the titles read.
 */
using System.Globalization;
using SoldaNex;
using SoldaNex.Tests;
using uniffi.quanotro_ffi;
using Xunit;

public class DailyNoteFormatTests : VaultFixture
{
    /// <summary>
    /// 5 January 2025 is a Sunday, which the weekday names below depend on.
    /// </summary>
    static readonly DateTime Day = new(2025, 1, 5);

    // Settings with no core handle behind them start empty; SetDeferred changes the in-memory copy.
    static AppSettings Settings(params (string Key, string Value)[] values)
    {
        var settings = new AppSettings(null!);
        foreach (var (key, value) in values) settings.SetDeferred(key, value);
        return settings;
    }

    [Fact]
    public void TitleUsesTheChosenFormatElseTheUiLanguagesFirstPattern()
    {
        // The locale is trimmed before use, and EEEE in the chosen format becomes the full weekday
        // name.
        Assert.Equal("2025-01-05 일요일", DailyNoteFormat.Title(Day, Settings(("locale", " ko-KR "), ("daily_note_date_format", "yyyy-MM-dd EEEE"))));
        Assert.Equal("2025년 1월 5일", DailyNoteFormat.Title(Day, Settings(("locale", "ko"))));
        Assert.Equal("2025年1月5日", DailyNoteFormat.Title(Day, Settings(("locale", "ja-JP"))));
        // en-GB and fr-FR both start from the month-name-first pattern shown here.
        Assert.Equal("January 5, 2025", DailyNoteFormat.Title(Day, Settings(("locale", "en-GB"))));
        Assert.Equal("MMMM d, yyyy", DailyNoteFormat.PatternsFor(CultureInfo.GetCultureInfo("fr-FR"))[0]);
    }

    [Fact]
    public void TitlesAreWrittenOnTheGregorianCalendarWhateverTheCulture()
    {
        var thai = CultureInfo.GetCultureInfo("th-TH");

        // th-TH defaults to the Thai Buddhist calendar, which would print the year as 2568, so
        // Format must switch to Gregorian to give 2025.
        Assert.Equal("2025-01-05", DailyNoteFormat.Format(Day, "yyyy-MM-dd", thai));
        Assert.Equal("2025-01-05", DailyNoteFormat.IsoString(Day));
    }

    [Fact]
    public void AnyLanguagesTitleIsReadBackToItsDay()
    {
        foreach (var title in new[] { "2025년 1월 5일 일요일", "2025. 1. 5.", "2025年1月5日", "2025/1/5",
                     "Sunday, January 5, 2025", "1/5/2025", "2025-01-05" })
            Assert.Equal(Day, DailyNoteFormat.ParseAnyTitle(title));
        // Text that is not a date gives null rather than a guessed day.
        Assert.Null(DailyNoteFormat.ParseAnyTitle("Meeting notes"));
        Assert.Equal(Day, DailyNoteFormat.FromIso("2025-01-05"));
        // FromIso needs the zero-padded yyyy-MM-dd form; 2025-1-5 is refused.
        Assert.Null(DailyNoteFormat.FromIso("2025-1-5"));
    }

    // Settings ▸ 언어 hands the choice to the core (SetAppLocale); the settings it reads back carry
    // it, so the daily titles and the settings' language box follow it.
    [Fact]
    public void TheLanguageTheCoreIsGivenIsTheSettingsLocale()
    {
        using var app = new QuanotroApp(ConfigDir);
        app.SetLocale("ja");
        var settings = new AppSettings(app);
        Assert.Equal("ja", settings.GetString("locale", ""));
        Assert.Equal("2025年1月5日", DailyNoteFormat.Title(Day, settings));
    }
}

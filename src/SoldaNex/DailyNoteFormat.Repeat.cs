using System.Globalization;

namespace SoldaNex;

/// <summary>일간노트 제목과 날짜 사이의 변환 — 표시 언어별 날짜 패턴과 설정된 서식을 쓴다.</summary>
internal static class DailyNoteFormat
{
    /// <summary>일간노트 행이 가진 <c>data_json</c>에서 그 날짜를 담는 필드 키.</summary>
    public const string AssignedDateKey = "daily_date";

    /// <summary>ICU 요일 표기(<c>EEEE</c>)를 .NET 사용자 지정 날짜 서식(<c>dddd</c>)으로 바꾼다.</summary>
    private static string ToNet(string icuPattern) => icuPattern.Replace("EEEE", "dddd");

    /// <summary>설정 <c>locale</c>이 비었거나 알 수 없는 컬처면 현재 UI 문화를,
    /// 아니면 지정된 컬처를 돌려준다.</summary>
    public static CultureInfo ResolvedCulture(AppSettings settings)
    {
        string configured = settings.GetString("locale", "").Trim();
        if (configured.Length == 0)
        {
            return CultureInfo.CurrentUICulture;
        }

        try
        {
            return CultureInfo.GetCultureInfo(configured);
        }
        catch (CultureNotFoundException)
        {
            return CultureInfo.CurrentUICulture;
        }
    }

    /// <summary>한국어 패턴 세트(ICU 기호, 요일은 <c>EEEE</c>).</summary>
    public static readonly string[] KoPatterns = ["yyyy년 M월 d일", "yyyy년 M월 d일 EEEE", "yyyy-MM-dd", "yyyy. M. d."];
    /// <summary>일본어 패턴 세트(ICU 기호, 요일은 <c>EEEE</c>).</summary>
    public static readonly string[] JaPatterns = ["yyyy年M月d日", "yyyy年M月d日 EEEE", "yyyy-MM-dd", "yyyy/M/d"];
    /// <summary>영어 패턴 세트(ICU 기호, 요일은 <c>EEEE</c>).</summary>
    public static readonly string[] EnPatterns = ["MMMM d, yyyy", "EEEE, MMMM d, yyyy", "yyyy-MM-dd", "M/d/yyyy"];

    /// <summary>문화의 언어에 맞는 패턴 세트 — 한국어·일본어 외에는 영어 세트.</summary>
    public static string[] PatternsFor(CultureInfo culture)
    {
        return culture.TwoLetterISOLanguageName switch
        {
            "ko" => KoPatterns,
            "ja" => JaPatterns,
            _ => EnPatterns,
        };
    }

    /// <summary>설정된 일간노트 날짜 서식 — 비어 있으면 표시 언어 패턴 세트의 첫 패턴.</summary>
    public static string ResolvedPattern(AppSettings settings)
    {
        string configured = settings.GetString("daily_note_date_format", "");
        return !string.IsNullOrEmpty(configured) ? configured : PatternsFor(ResolvedCulture(settings))[0];
    }

    /// <summary>날짜를 ICU 패턴과 문화로 그레고리력 기준 문자열로 만든다.</summary>
    public static string Format(DateTime day, string icuPattern, CultureInfo culture)
    {
        return day.ToString(ToNet(icuPattern), Gregorian(culture));
    }

    /// <summary>문화의 달력이 그레고리력이 아니면 그레고리력으로 바꾼 복제본을 돌려준다 —
    /// 바꿀 수 없으면 고정 문화.</summary>
    internal static CultureInfo Gregorian(CultureInfo culture)
    {
        if (culture.DateTimeFormat.Calendar is GregorianCalendar)
        {
            return culture;
        }

        try
        {
            var gregorianFormat = (CultureInfo)culture.Clone();
            gregorianFormat.DateTimeFormat.Calendar = new GregorianCalendar();
            return gregorianFormat;
        }
        catch
        {
            return CultureInfo.InvariantCulture;
        }
    }

    /// <summary>설정에 따른 그 날의 일간노트 제목.</summary>
    public static string Title(DateTime day, AppSettings settings)
    {
        return Format(day, ResolvedPattern(settings), ResolvedCulture(settings));
    }

    /// <summary>제목을 한국어·일본어·영어 패턴 세트 어느 것으로든 날짜로 해석한다 —
    /// 맞는 패턴이 없으면 null.</summary>
    public static DateTime? ParseAnyTitle(string title)
    {
        (string[] patterns, CultureInfo culture)[] candidates =
        [
            (KoPatterns, CultureInfo.GetCultureInfo("ko-KR")),
            (JaPatterns, CultureInfo.GetCultureInfo("ja-JP")),
            (EnPatterns, CultureInfo.GetCultureInfo("en-US")),
        ];
        foreach ((string[] patterns, CultureInfo culture) in candidates)
        {
            foreach (string pattern in patterns)
            {
                if (DateTime.TryParseExact(title, ToNet(pattern), culture,
                    DateTimeStyles.None, out DateTime date))
                {
                    return date.Date;
                }
            }
        }

        return null;
    }

    /// <summary>날짜의 <c>yyyy-MM-dd</c> 표기.</summary>
    public static string IsoString(DateTime day)
    {
        return day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    /// <summary><c>yyyy-MM-dd</c> 표기를 날짜로 해석한다 — 형식이 맞지 않으면 null.</summary>
    public static DateTime? FromIso(string iso)
    {
        if (!DateTime.TryParseExact(iso, "yyyy-MM-dd", CultureInfo.InvariantCulture,
            DateTimeStyles.None, out DateTime date))
        {
            return null;
        }

        return date.Date;
    }
}

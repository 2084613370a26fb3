/*
 * Confirms that the loaded native core library and these bindings agree on every exported entry.
 * The entries are free functions, object methods, constructors and callback-interface methods. A
 * single static method asks the library for each entry's checksum through its
 * `uniffi_quanotro_ffi_checksum_*` call and compares the answer with a fixed expected number. At the
 * first difference it throws `UniffiContractChecksumException`, and the message names the entry
 * and both numbers. The checks share only one local variable and run in a fixed order, so the
 * earliest differing entry is the one reported. The method returns normally only when all 497
 * comparisons match.
 */
using System.Numerics;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;


namespace uniffi.quanotro_ffi;

using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;


internal static partial class _UniFFILib {
    /// <summary>
    /// Takes no input and returns nothing, so its only outcomes are a normal return after all 497
    /// comparisons succeed, or an exception at the first one that fails. Each `if` throws, so a
    /// library that differs at several entries reports only the earliest one in this sequence. For
    /// example, differences at checks 3 and 40 yield a message naming
    /// `install_platform_text_provider` and nothing else. Nothing in this method catches the
    /// exception, so it reaches whoever invoked the method.
    /// </summary>
    static void uniffiCheckApiChecksums() {
        // First of 497 checks. The `checksum` local is declared here by `var` and then reused by
        // every later check, each of which overwrites it before comparing. A mismatch here ends
        // the method before any of the other 496 run.
        var checksum = uniffi_quanotro_ffi_checksum_func_attachment_text_notices();
        // The test is plain inequality, so an equal value simply falls through to the next call.
        // There is no else branch, and success at any step is silent.
        if (checksum != 64350) {
            // The message embeds the function name, the expected number and the value just
            // received. A library returning 64351 here would produce a message ending "library
            // returned `64351`", which makes the difference visible without a debugger.
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_attachment_text_notices` checksum `64350`, library returned `{checksum}`");
        }
        // Check 2 of 497. It runs only once the first matched, and it overwrites `checksum`, so
        // the message below always shows this entry's value rather than the previous one.
        checksum = uniffi_quanotro_ffi_checksum_func_install_credential_store();
        if (checksum != 22649) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_install_credential_store` checksum `22649`, library returned `{checksum}`");
        }
        // Check 3. A library that differs here and also somewhere further down reports only this
        // entry, because the throw leaves the method before any later comparison.
        checksum = uniffi_quanotro_ffi_checksum_func_install_platform_text_provider();
        if (checksum != 35095) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_install_platform_text_provider` checksum `35095`, library returned `{checksum}`");
        }
        // Fourth of the 22 free-function checks that open the sequence. These checks come in name
        // order, from `attachment_text_notices` through `vault_wrap_kind`, which makes a given
        // name easy to find.
        checksum = uniffi_quanotro_ffi_checksum_func_mcp_registered_bridge();
        if (checksum != 33019) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_mcp_registered_bridge` checksum `33019`, library returned `{checksum}`");
        }
        // Check 5. Any returned value other than 28404, even 28405, throws here and leaves the
        // other 492 entries untested.
        checksum = uniffi_quanotro_ffi_checksum_func_remove_empty_default_vault_dir();
        if (checksum != 28404) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_remove_empty_default_vault_dir` checksum `28404`, library returned `{checksum}`");
        }
        // Check 6 of 497. Reaching it shows that the five earlier entries matched. A difference
        // here reports this name even if later entries differ as well.
        checksum = uniffi_quanotro_ffi_checksum_func_semantic_notices();
        if (checksum != 19420) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_semantic_notices` checksum `19420`, library returned `{checksum}`");
        }
        // Seventh free-function check. The expected 57960 is compared exactly, so no value close
        // to it is accepted.
        checksum = uniffi_quanotro_ffi_checksum_func_set_background_extraction_paused();
        if (checksum != 57960) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_set_background_extraction_paused` checksum `57960`, library returned `{checksum}`");
        }
        // Check 8, run after seven matches. A failure here skips the remaining 489.
        checksum = uniffi_quanotro_ffi_checksum_func_set_keychain_service();
        if (checksum != 56350) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_set_keychain_service` checksum `56350`, library returned `{checksum}`");
        }
        // Check 9. Each comparison is independent of the others, so only the value returned for
        // this one name decides whether this step passes.
        checksum = uniffi_quanotro_ffi_checksum_func_set_preferred_extraction_vault();
        if (checksum != 17591) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_set_preferred_extraction_vault` checksum `17591`, library returned `{checksum}`");
        }
        // Tenth check. Passing it means ten exported entries agree so far, with 487 still to
        // compare.
        checksum = uniffi_quanotro_ffi_checksum_func_set_user_home();
        if (checksum != 46006) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_set_user_home` checksum `46006`, library returned `{checksum}`");
        }
        // Check 11 of 497. A returned 42289 instead of 42288 would already throw, because the test
        // allows no tolerance.
        checksum = uniffi_quanotro_ffi_checksum_func_speech_notices();
        if (checksum != 42288) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_speech_notices` checksum `42288`, library returned `{checksum}`");
        }
        // Check 12. A mismatch here stops the sequence with 485 entries never compared.
        checksum = uniffi_quanotro_ffi_checksum_func_speech_shutdown();
        if (checksum != 23878) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_speech_shutdown` checksum `23878`, library returned `{checksum}`");
        }
        // Check 13. The expected 8287 is one of the smaller values in this method, which changes
        // nothing, since only exact equality is tested.
        checksum = uniffi_quanotro_ffi_checksum_func_speech_supported();
        if (checksum != 8287) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_speech_supported` checksum `8287`, library returned `{checksum}`");
        }
        // Check 14, reached after 13 matches. The message for a failure here names only this
        // entry, never the earlier ones that passed.
        checksum = uniffi_quanotro_ffi_checksum_func_vault_cloud_folder_kind();
        if (checksum != 55156) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_vault_cloud_folder_kind` checksum `55156`, library returned `{checksum}`");
        }
        // Check 15 of 497. If it fails, the remaining 482 are skipped.
        checksum = uniffi_quanotro_ffi_checksum_func_vault_inspect_create_target();
        if (checksum != 38330) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_vault_inspect_create_target` checksum `38330`, library returned `{checksum}`");
        }
        // Check 16. Its neighbour above has a similar name, but each name has its own call and its
        // own expected number, so one passing says nothing about the other.
        checksum = uniffi_quanotro_ffi_checksum_func_vault_inspect_join_target();
        if (checksum != 21228) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_vault_inspect_join_target` checksum `21228`, library returned `{checksum}`");
        }
        // Check 17. A mismatch throws at once, so nothing after this point runs and the 480 later
        // entries stay unverified.
        checksum = uniffi_quanotro_ffi_checksum_func_vault_peek_phrase();
        if (checksum != 46355) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_vault_peek_phrase` checksum `46355`, library returned `{checksum}`");
        }
        // Check 18 of 497. The comparison needs an exact match with 8630; there is no range of
        // acceptable values.
        checksum = uniffi_quanotro_ffi_checksum_func_vault_probe();
        if (checksum != 8630) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_vault_probe` checksum `8630`, library returned `{checksum}`");
        }
        // Check 19, reached only once the first 18 entries have matched.
        checksum = uniffi_quanotro_ffi_checksum_func_vault_role_locked();
        if (checksum != 20644) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_vault_role_locked` checksum `20644`, library returned `{checksum}`");
        }
        // Check 20. A failure here leaves 477 entries untested.
        checksum = uniffi_quanotro_ffi_checksum_func_vault_scan_base();
        if (checksum != 30068) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_vault_scan_base` checksum `30068`, library returned `{checksum}`");
        }
        // Check 21, the second-to-last free function. Its result replaces the previous value in
        // `checksum` before it is compared.
        checksum = uniffi_quanotro_ffi_checksum_func_vault_stats_locked();
        if (checksum != 18896) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_vault_stats_locked` checksum `18896`, library returned `{checksum}`");
        }
        // Check 22 closes the free functions. From here on the names carry `method_` plus an
        // object name, starting with `embedmodelffi`, and a failure here skips all 475 of those
        // later checks.
        checksum = uniffi_quanotro_ffi_checksum_func_vault_wrap_kind();
        if (checksum != 61599) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_func_vault_wrap_kind` checksum `61599`, library returned `{checksum}`");
        }
        // Check 23 opens the five `embedmodelffi` method checks, which follow name order: cancel,
        // delete, info, progress, start_download. A mismatch here leaves 474 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_embedmodelffi_cancel();
        if (checksum != 25328) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_embedmodelffi_cancel` checksum `25328`, library returned `{checksum}`");
        }
        // Check 24. A mismatch here stops the method with 473 entries unchecked.
        checksum = uniffi_quanotro_ffi_checksum_method_embedmodelffi_delete();
        if (checksum != 8404) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_embedmodelffi_delete` checksum `8404`, library returned `{checksum}`");
        }
        // Check 25. The expected 17646 is close to the 17649 used later for
        // `memostvaults_mcp_start`, but only exact equality counts, so neither value can pass for
        // the other.
        checksum = uniffi_quanotro_ffi_checksum_method_embedmodelffi_info();
        if (checksum != 17646) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_embedmodelffi_info` checksum `17646`, library returned `{checksum}`");
        }
        // Check 26, fourth of the `embedmodelffi` group, reached after 25 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_embedmodelffi_progress();
        if (checksum != 43857) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_embedmodelffi_progress` checksum `43857`, library returned `{checksum}`");
        }
        // Check 27 ends the `embedmodelffi` group. A failure here skips all 470 later entries,
        // including every `memostapp` method.
        checksum = uniffi_quanotro_ffi_checksum_method_embedmodelffi_start_download();
        if (checksum != 16778) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_embedmodelffi_start_download` checksum `16778`, library returned `{checksum}`");
        }
        // Check 28 opens the `memostapp` methods. This is the largest group at 368 checks, running
        // through check 395 in name order, so a name is found by its alphabetical position.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_add_as_owner();
        if (checksum != 21508) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_add_as_owner` checksum `21508`, library returned `{checksum}`");
        }
        // Check 29. A returned value other than 33857 throws and leaves 468 entries unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_eligibility();
        if (checksum != 33857) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_eligibility` checksum `33857`, library returned `{checksum}`");
        }
        // Check 30. Names that share a prefix, such as the `account_backup_` ones, are still
        // compared one by one against separate numbers.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_enabled();
        if (checksum != 8358) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_enabled` checksum `8358`, library returned `{checksum}`");
        }
        // Check 31 of 497, reached only after 30 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_forget();
        if (checksum != 22878) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_forget` checksum `22878`, library returned `{checksum}`");
        }
        // Check 32. A mismatch here reports this name and skips the remaining 465.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_list();
        if (checksum != 52685) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_list` checksum `52685`, library returned `{checksum}`");
        }
        // Check 33. The expected 65050 is compared exactly, so 65049 or 65051 would throw.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_push();
        if (checksum != 65050) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_push` checksum `65050`, library returned `{checksum}`");
        }
        // Check 34. A failure here ends the method with 463 entries untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_claim_host();
        if (checksum != 13387) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_claim_host` checksum `13387`, library returned `{checksum}`");
        }
        // Check 35, reached after 34 matches. It overwrites `checksum`, so the message below shows
        // this entry's value, not an earlier one.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_device_status();
        if (checksum != 37772) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_device_status` checksum `37772`, library returned `{checksum}`");
        }
        // Check 36. The value 1007 is small, but it is tested the same way: exact inequality
        // against whatever the library returns.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_iap_context();
        if (checksum != 1007) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_iap_context` checksum `1007`, library returned `{checksum}`");
        }
        // Check 37. A mismatch here leaves 460 entries uncompared.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_iap_submit();
        if (checksum != 1501) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_iap_submit` checksum `1501`, library returned `{checksum}`");
        }
        // Check 38. The `memostapp_org_password` entry further on has its own expected value,
        // 57436, which is unrelated to this 57194.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_org_password();
        if (checksum != 57194) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_org_password` checksum `57194`, library returned `{checksum}`");
        }
        // Check 39 of 497, which runs only after the first 38 agree.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_org_refresh();
        if (checksum != 19229) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_org_refresh` checksum `19229`, library returned `{checksum}`");
        }
        // Check 40. Failing here skips 457 entries.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_org_status();
        if (checksum != 33115) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_org_status` checksum `33115`, library returned `{checksum}`");
        }
        // Check 41. The expected value is 9999, and any other returned number throws with that
        // number in the message.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_refresh();
        if (checksum != 9999) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_refresh` checksum `9999`, library returned `{checksum}`");
        }
        // Check 42, reached after 41 matches. A failure here leaves 455 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_release_host();
        if (checksum != 27036) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_release_host` checksum `27036`, library returned `{checksum}`");
        }
        // Check 43. Only an exact match to 37138 passes, and a mismatch skips 454.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_remove();
        if (checksum != 37138) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_remove` checksum `37138`, library returned `{checksum}`");
        }
        // Check 44. A failure here reports this name even when later entries also differ, since
        // the method stops at the first.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_set_backup_enabled();
        if (checksum != 13621) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_set_backup_enabled` checksum `13621`, library returned `{checksum}`");
        }
        // Check 45. The similarly named `memostapp_set_org_password` later expects 5325, and that
        // comparison is separate from this one's 35297.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_account_set_org_password();
        if (checksum != 35297) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_account_set_org_password` checksum `35297`, library returned `{checksum}`");
        }
        // Check 46. `accounts_json` follows all the `account_...` names because underscore sorts
        // before `s` in ordinal order.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_accounts_json();
        if (checksum != 16911) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_accounts_json` checksum `16911`, library returned `{checksum}`");
        }
        // Check 47. A mismatch leaves 450 entries untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_add_folder_file();
        if (checksum != 8918) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_add_folder_file` checksum `8918`, library returned `{checksum}`");
        }
        // Check 48 of 497, reached after 47 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_all_strings();
        if (checksum != 25926) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_all_strings` checksum `25926`, library returned `{checksum}`");
        }
        // Check 49. The comparison accepts only 12161 and throws for every other value.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_append_transcript_paragraphs();
        if (checksum != 12161) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_append_transcript_paragraphs` checksum `12161`, library returned `{checksum}`");
        }
        // Check 50. A failure here skips the remaining 447.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_at_rest_legacy_count();
        if (checksum != 7601) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_at_rest_legacy_count` checksum `7601`, library returned `{checksum}`");
        }
        // Check 51. The only state this step touches in the method is the local `checksum`, which
        // is overwritten before the comparison.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_at_rest_notice_key();
        if (checksum != 19753) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_at_rest_notice_key` checksum `19753`, library returned `{checksum}`");
        }
        // Check 52 starts the run of `attachment_` names, each compared against its own expected
        // value.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_attachment_index();
        if (checksum != 22557) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_attachment_index` checksum `22557`, library returned `{checksum}`");
        }
        // Check 53. A mismatch here leaves 444 entries unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_attachment_live_ref_count();
        if (checksum != 17181) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_attachment_live_ref_count` checksum `17181`, library returned `{checksum}`");
        }
        // Check 54, reached only after 53 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_attachment_orphans();
        if (checksum != 33197) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_attachment_orphans` checksum `33197`, library returned `{checksum}`");
        }
        // Check 55. Only an exact 36702 passes, and a failure skips 442.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_attachment_path();
        if (checksum != 36702) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_attachment_path` checksum `36702`, library returned `{checksum}`");
        }
        // Check 56. Failing here skips 441.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_attachment_pending();
        if (checksum != 40527) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_attachment_pending` checksum `40527`, library returned `{checksum}`");
        }
        // Check 57. `attachment_text` and the longer `attachment_text_...` names below are
        // separate entries with unrelated numbers.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text();
        if (checksum != 27230) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text` checksum `27230`, library returned `{checksum}`");
        }
        // Check 58. A returned value other than 14941 throws and leaves 439 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text_info();
        if (checksum != 14941) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text_info` checksum `14941`, library returned `{checksum}`");
        }
        // Check 59. A failure leaves 438 unchecked.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text_list();
        if (checksum != 60636) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text_list` checksum `60636`, library returned `{checksum}`");
        }
        // Check 60, reached after 59 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text_progress();
        if (checksum != 47288) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text_progress` checksum `47288`, library returned `{checksum}`");
        }
        // Check 61. Exact equality with 57406 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_available_locales();
        if (checksum != 57406) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_available_locales` checksum `57406`, library returned `{checksum}`");
        }
        // Check 62 begins this object's `backup_` names, which are distinct from the
        // `account_backup_` and `vault_backup_` ones.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_backup_check_destination();
        if (checksum != 15496) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_backup_check_destination` checksum `15496`, library returned `{checksum}`");
        }
        // Check 63. A mismatch here leaves 434 entries untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_backup_check_point_password();
        if (checksum != 3197) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_backup_check_point_password` checksum `3197`, library returned `{checksum}`");
        }
        // Check 64, reached after 63 matches. On failure the message names only this entry.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_backup_note_locked();
        if (checksum != 3422) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_backup_note_locked` checksum `3422`, library returned `{checksum}`");
        }
        // Check 65. Failing here skips 432.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_backup_points();
        if (checksum != 61059) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_backup_points` checksum `61059`, library returned `{checksum}`");
        }
        // Check 66. Any value besides 59268 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_backup_prefs();
        if (checksum != 59268) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_backup_prefs` checksum `59268`, library returned `{checksum}`");
        }
        // Check 67 of 497, reached after 66 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_backup_restore_point();
        if (checksum != 39657) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_backup_restore_point` checksum `39657`, library returned `{checksum}`");
        }
        // Check 68. A mismatch leaves 429 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_backup_run_now();
        if (checksum != 42683) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_backup_run_now` checksum `42683`, library returned `{checksum}`");
        }
        // Check 69. `backup_set_prefs` and `backup_prefs` above are checked separately, so one
        // matching does not imply the other.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_backup_set_prefs();
        if (checksum != 12891) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_backup_set_prefs` checksum `12891`, library returned `{checksum}`");
        }
        // Check 70. A failure here skips the remaining 427.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_backup_sources();
        if (checksum != 62829) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_backup_sources` checksum `62829`, library returned `{checksum}`");
        }
        // Check 71. The value 1602 is tested by exact inequality, like every other value.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_backup_status();
        if (checksum != 1602) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_backup_status` checksum `1602`, library returned `{checksum}`");
        }
        // Check 72, reached after 71 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_bootstrap_index_if_needed();
        if (checksum != 20529) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_bootstrap_index_if_needed` checksum `20529`, library returned `{checksum}`");
        }
        // Check 73. A mismatch leaves 424 entries untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_change_owner_password();
        if (checksum != 7944) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_change_owner_password` checksum `7944`, library returned `{checksum}`");
        }
        // Check 74. `change_password` is separate from `change_owner_password` above: 7092 against
        // 7944.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_change_password();
        if (checksum != 7092) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_change_password` checksum `7092`, library returned `{checksum}`");
        }
        // Check 75. Failing here skips 422.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_check_space_integrity();
        if (checksum != 15824) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_check_space_integrity` checksum `15824`, library returned `{checksum}`");
        }
        // Check 76, reached after 75 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_clean_up_stray_note_files();
        if (checksum != 34113) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_clean_up_stray_note_files` checksum `34113`, library returned `{checksum}`");
        }
        // Check 77. Only 34266 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_clear_lock_diag();
        if (checksum != 34266) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_clear_lock_diag` checksum `34266`, library returned `{checksum}`");
        }
        // Check 78 starts the `coedit_` names. A mismatch here leaves 419 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_coedit_close();
        if (checksum != 2220) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_coedit_close` checksum `2220`, library returned `{checksum}`");
        }
        // Check 79, reached after 78 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_coedit_folded();
        if (checksum != 52147) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_coedit_folded` checksum `52147`, library returned `{checksum}`");
        }
        // Check 80. Any value other than 42328 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_coedit_has_uncovered_own_ops();
        if (checksum != 42328) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_coedit_has_uncovered_own_ops` checksum `42328`, library returned `{checksum}`");
        }
        // Check 81. Failing here skips 416.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_coedit_needs_fold();
        if (checksum != 6568) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_coedit_needs_fold` checksum `6568`, library returned `{checksum}`");
        }
        // Check 82, reached only after 81 entries agree.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_coedit_note_claim();
        if (checksum != 23999) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_coedit_note_claim` checksum `23999`, library returned `{checksum}`");
        }
        // Check 83. A mismatch leaves 414 entries untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_coedit_open();
        if (checksum != 50140) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_coedit_open` checksum `50140`, library returned `{checksum}`");
        }
        // Check 84. An exact match to 59926 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_coedit_push_awareness();
        if (checksum != 59926) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_coedit_push_awareness` checksum `59926`, library returned `{checksum}`");
        }
        // Check 85. `push_updates` and `push_awareness` are independent checks with unrelated
        // expected numbers.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_coedit_push_updates();
        if (checksum != 37573) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_coedit_push_updates` checksum `37573`, library returned `{checksum}`");
        }
        // Check 86. A failure here skips 411.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_coedit_seeded();
        if (checksum != 46732) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_coedit_seeded` checksum `46732`, library returned `{checksum}`");
        }
        // Check 87, reached after 86 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_coedit_stamp_only();
        if (checksum != 28407) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_coedit_stamp_only` checksum `28407`, library returned `{checksum}`");
        }
        // Check 88 ends the `coedit_` names. A mismatch leaves 409 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_coedit_sync();
        if (checksum != 36579) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_coedit_sync` checksum `36579`, library returned `{checksum}`");
        }
        // Check 89. Only 32891 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_convert_late_legacy();
        if (checksum != 32891) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_convert_late_legacy` checksum `32891`, library returned `{checksum}`");
        }
        // Check 90, reached after 89 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_copy_folder_to_vault();
        if (checksum != 6235) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_copy_folder_to_vault` checksum `6235`, library returned `{checksum}`");
        }
        // Check 91. A failure skips 406.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_daily_note();
        if (checksum != 62583) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_daily_note` checksum `62583`, library returned `{checksum}`");
        }
        // Check 92 begins the `create_` names, each compared on its own.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_database();
        if (checksum != 19719) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_database` checksum `19719`, library returned `{checksum}`");
        }
        // Check 93. A mismatch leaves 404 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_document();
        if (checksum != 43471) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_document` checksum `43471`, library returned `{checksum}`");
        }
        // Check 94, reached after 93 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_folder();
        if (checksum != 21735) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_folder` checksum `21735`, library returned `{checksum}`");
        }
        // Check 95. `create_inline_database` is separate from `create_database` above: 40296
        // against 19719.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_inline_database();
        if (checksum != 40296) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_inline_database` checksum `40296`, library returned `{checksum}`");
        }
        // Check 96. Failing here skips 401.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_inline_spreadsheet();
        if (checksum != 4858) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_inline_spreadsheet` checksum `4858`, library returned `{checksum}`");
        }
        // Check 97. Any value other than 21866 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_joining_vault();
        if (checksum != 21866) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_joining_vault` checksum `21866`, library returned `{checksum}`");
        }
        // Check 98, reached after 97 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_section();
        if (checksum != 39168) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_section` checksum `39168`, library returned `{checksum}`");
        }
        // Check 99. A mismatch leaves 398 entries unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_spreadsheet();
        if (checksum != 23314) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_spreadsheet` checksum `23314`, library returned `{checksum}`");
        }
        // Check 100. Reaching it means the first 99 entries agree with the library.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_spreadsheet_from_body();
        if (checksum != 58544) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_spreadsheet_from_body` checksum `58544`, library returned `{checksum}`");
        }
        // Check 101. A failure skips 396.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_subnote();
        if (checksum != 5401) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_subnote` checksum `5401`, library returned `{checksum}`");
        }
        // Check 102. Exact equality with 17727 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_vault();
        if (checksum != 17727) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_vault` checksum `17727`, library returned `{checksum}`");
        }
        // Check 103. `create_vault_local` and `create_vault` are separate entries: 20814 against
        // 17727.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_create_vault_local();
        if (checksum != 20814) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_create_vault_local` checksum `20814`, library returned `{checksum}`");
        }
        // Check 104. A mismatch leaves 393 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_current_locale();
        if (checksum != 21137) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_current_locale` checksum `21137`, library returned `{checksum}`");
        }
        // Check 105, reached after 104 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_daily_folder();
        if (checksum != 4749) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_daily_folder` checksum `4749`, library returned `{checksum}`");
        }
        // Check 106 begins the four `dashboard_` names. Failing here skips 391.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_get();
        if (checksum != 15522) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_get` checksum `15522`, library returned `{checksum}`");
        }
        // Check 107. Only 38866 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_query();
        if (checksum != 38866) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_query` checksum `38866`, library returned `{checksum}`");
        }
        // Check 108. `dashboard_query_bucket` and `dashboard_query` are compared separately.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_query_bucket();
        if (checksum != 21576) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_query_bucket` checksum `21576`, library returned `{checksum}`");
        }
        // Check 109. A mismatch leaves 388 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_save();
        if (checksum != 24154) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_save` checksum `24154`, library returned `{checksum}`");
        }
        // Check 110 begins the `database_` names and is reached after 109 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_adopt_note();
        if (checksum != 44684) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_adopt_note` checksum `44684`, library returned `{checksum}`");
        }
        // Check 111. Failing here skips 386.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_create_row();
        if (checksum != 34366) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_create_row` checksum `34366`, library returned `{checksum}`");
        }
        // Check 112. Any value other than 41926 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_create_row_at_top();
        if (checksum != 41926) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_create_row_at_top` checksum `41926`, library returned `{checksum}`");
        }
        // Check 113. The three `create_row` variants are separate checks with unrelated numbers.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_create_row_with_value();
        if (checksum != 54186) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_create_row_with_value` checksum `54186`, library returned `{checksum}`");
        }
        // Check 114. A mismatch leaves 383 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_create_template();
        if (checksum != 45246) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_create_template` checksum `45246`, library returned `{checksum}`");
        }
        // Check 115, reached after 114 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_delete_column();
        if (checksum != 20702) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_delete_column` checksum `20702`, library returned `{checksum}`");
        }
        // Check 116. An exact match to 7837 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_delete_option();
        if (checksum != 7837) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_delete_option` checksum `7837`, library returned `{checksum}`");
        }
        // Check 117. A failure skips 380.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_delete_view();
        if (checksum != 16268) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_delete_view` checksum `16268`, library returned `{checksum}`");
        }
        // Check 118, reached after 117 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_duplicate_row();
        if (checksum != 50939) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_duplicate_row` checksum `50939`, library returned `{checksum}`");
        }
        // Check 119. A mismatch leaves 378 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_get();
        if (checksum != 14157) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_get` checksum `14157`, library returned `{checksum}`");
        }
        // Check 120. `database_get_limited` is separate from `database_get`: 23928 against 14157.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_get_limited();
        if (checksum != 23928) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_get_limited` checksum `23928`, library returned `{checksum}`");
        }
        // Check 121. Failing here skips 376.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_reorder_rows();
        if (checksum != 4383) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_reorder_rows` checksum `4383`, library returned `{checksum}`");
        }
        // Check 122. Only 17693 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_reorder_views();
        if (checksum != 17693) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_reorder_views` checksum `17693`, library returned `{checksum}`");
        }
        // Check 123, reached after 122 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_save_view();
        if (checksum != 47007) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_save_view` checksum `47007`, library returned `{checksum}`");
        }
        // Check 124. A mismatch leaves 373 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_set_row_value();
        if (checksum != 16435) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_set_row_value` checksum `16435`, library returned `{checksum}`");
        }
        // Check 125. Any value other than 45469 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_set_schema();
        if (checksum != 45469) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_set_schema` checksum `45469`, library returned `{checksum}`");
        }
        // Check 126 ends the `database_` names. A failure skips 371.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_database_template();
        if (checksum != 22288) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_database_template` checksum `22288`, library returned `{checksum}`");
        }
        // Check 127 begins the `delete_` names and is reached after 126 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_delete_attachment();
        if (checksum != 4792) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_delete_attachment` checksum `4792`, library returned `{checksum}`");
        }
        // Check 128. A mismatch leaves 369 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_delete_document();
        if (checksum != 46741) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_delete_document` checksum `46741`, library returned `{checksum}`");
        }
        // Check 129. `delete_document_with_attachments` is its own entry at 36104, apart from
        // `delete_document` at 46741.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_delete_document_with_attachments();
        if (checksum != 36104) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_delete_document_with_attachments` checksum `36104`, library returned `{checksum}`");
        }
        // Check 130. Failing here skips 367.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_delete_documents();
        if (checksum != 30515) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_delete_documents` checksum `30515`, library returned `{checksum}`");
        }
        // Check 131. Exact equality with 61251 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_delete_folder();
        if (checksum != 61251) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_delete_folder` checksum `61251`, library returned `{checksum}`");
        }
        // Check 132, reached after 131 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_delete_folder_file();
        if (checksum != 33009) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_delete_folder_file` checksum `33009`, library returned `{checksum}`");
        }
        // Check 133. A mismatch leaves 364 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_delete_section();
        if (checksum != 8085) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_delete_section` checksum `8085`, library returned `{checksum}`");
        }
        // Check 134. The singular and plural `delete_unused_attachment` names are separate checks.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_delete_unused_attachment();
        if (checksum != 29375) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_delete_unused_attachment` checksum `29375`, library returned `{checksum}`");
        }
        // Check 135. A failure skips 362.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_delete_unused_attachments();
        if (checksum != 51146) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_delete_unused_attachments` checksum `51146`, library returned `{checksum}`");
        }
        // Check 136. Only 29498 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_detach_subnote();
        if (checksum != 29498) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_detach_subnote` checksum `29498`, library returned `{checksum}`");
        }
        // Check 137, reached after 136 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_dismiss_at_rest_notice();
        if (checksum != 39710) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_dismiss_at_rest_notice` checksum `39710`, library returned `{checksum}`");
        }
        // Check 138 begins the `doc_` names. A mismatch leaves 359 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_doc_access();
        if (checksum != 36673) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_doc_access` checksum `36673`, library returned `{checksum}`");
        }
        // Check 139. Any value other than 34544 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_doc_body_pending();
        if (checksum != 34544) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_doc_body_pending` checksum `34544`, library returned `{checksum}`");
        }
        // Check 140. Failing here skips 357.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_doc_disk_stamp();
        if (checksum != 41264) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_doc_disk_stamp` checksum `41264`, library returned `{checksum}`");
        }
        // Check 141, reached after 140 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_doc_editors();
        if (checksum != 16037) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_doc_editors` checksum `16037`, library returned `{checksum}`");
        }
        // Check 142. A mismatch leaves 355 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_doc_exclusive_attachments();
        if (checksum != 37131) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_doc_exclusive_attachments` checksum `37131`, library returned `{checksum}`");
        }
        // Check 143. An exact match to 26553 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_doc_version_content();
        if (checksum != 26553) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_doc_version_content` checksum `26553`, library returned `{checksum}`");
        }
        // Check 144. `docs_with_tag` sorts after the `doc_` names because underscore comes before
        // `s`.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_docs_with_tag();
        if (checksum != 3570) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_docs_with_tag` checksum `3570`, library returned `{checksum}`");
        }
        // Check 145. A failure skips 352.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_document_meta();
        if (checksum != 64597) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_document_meta` checksum `64597`, library returned `{checksum}`");
        }
        // Check 146, reached after 145 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_duplicate_document();
        if (checksum != 58089) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_duplicate_document` checksum `58089`, library returned `{checksum}`");
        }
        // Check 147 begins three `empty_trash` names, each with its own number. A mismatch leaves
        // 350 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_empty_trash();
        if (checksum != 12100) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_empty_trash` checksum `12100`, library returned `{checksum}`");
        }
        // Check 148. Only 12743 passes, even though 12100 appears just above.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_empty_trash_and_count_waiting();
        if (checksum != 12743) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_empty_trash_and_count_waiting` checksum `12743`, library returned `{checksum}`");
        }
        // Check 149. Failing here skips 348.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_empty_trash_progress();
        if (checksum != 18227) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_empty_trash_progress` checksum `18227`, library returned `{checksum}`");
        }
        // Check 150, reached after 149 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_ensure_home_section();
        if (checksum != 36548) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_ensure_home_section` checksum `36548`, library returned `{checksum}`");
        }
        // Check 151. A mismatch leaves 346 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_ensure_sidebar_blocks();
        if (checksum != 12187) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_ensure_sidebar_blocks` checksum `12187`, library returned `{checksum}`");
        }
        // Check 152. Any value other than 61346 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_ensure_sort_order();
        if (checksum != 61346) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_ensure_sort_order` checksum `61346`, library returned `{checksum}`");
        }
        // Check 153. A failure skips 344.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_export_attachment();
        if (checksum != 36021) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_export_attachment` checksum `36021`, library returned `{checksum}`");
        }
        // Check 154, reached after 153 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_export_note();
        if (checksum != 6523) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_export_note` checksum `6523`, library returned `{checksum}`");
        }
        // Check 155. `fetch_bookmark_image` and `fetch_image` are separate: 45965 against 39826.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_fetch_bookmark_image();
        if (checksum != 45965) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_fetch_bookmark_image` checksum `45965`, library returned `{checksum}`");
        }
        // Check 156. A mismatch leaves 341 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_fetch_image();
        if (checksum != 39826) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_fetch_image` checksum `39826`, library returned `{checksum}`");
        }
        // Check 157. Exact equality with 32464 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_fetch_url_text();
        if (checksum != 32464) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_fetch_url_text` checksum `32464`, library returned `{checksum}`");
        }
        // Check 158. Failing here skips 339.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_folder_access();
        if (checksum != 49648) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_folder_access` checksum `49648`, library returned `{checksum}`");
        }
        // Check 159, reached after 158 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_folder_access_levels();
        if (checksum != 15432) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_folder_access_levels` checksum `15432`, library returned `{checksum}`");
        }
        // Check 160. A mismatch leaves 337 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_forget_vault();
        if (checksum != 16397) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_forget_vault` checksum `16397`, library returned `{checksum}`");
        }
        // Check 161 begins the `get_` names. Only 49099 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_get_backlinks();
        if (checksum != 49099) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_get_backlinks` checksum `49099`, library returned `{checksum}`");
        }
        // Check 162. A failure skips 335.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_get_doc_properties();
        if (checksum != 22580) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_get_doc_properties` checksum `22580`, library returned `{checksum}`");
        }
        // Check 163, reached after 162 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_get_favorites();
        if (checksum != 30107) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_get_favorites` checksum `30107`, library returned `{checksum}`");
        }
        // Check 164. Any value other than 63321 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_get_graph();
        if (checksum != 63321) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_get_graph` checksum `63321`, library returned `{checksum}`");
        }
        // Check 165. A mismatch leaves 332 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_get_settings_json();
        if (checksum != 55180) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_get_settings_json` checksum `55180`, library returned `{checksum}`");
        }
        // Check 166, reached after 165 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_held_deletions();
        if (checksum != 21398) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_held_deletions` checksum `21398`, library returned `{checksum}`");
        }
        // Check 167. Failing here skips 330.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_host_status();
        if (checksum != 10286) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_host_status` checksum `10286`, library returned `{checksum}`");
        }
        // Check 168. An exact match to 5293 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_iap_apple_context();
        if (checksum != 5293) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_iap_apple_context` checksum `5293`, library returned `{checksum}`");
        }
        // Check 169. A mismatch leaves 328 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_iap_apple_submit();
        if (checksum != 29025) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_iap_apple_submit` checksum `29025`, library returned `{checksum}`");
        }
        // Check 170 begins the `import_` names and is reached after 169 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_attachment();
        if (checksum != 24124) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_attachment` checksum `24124`, library returned `{checksum}`");
        }
        // Check 171. A failure skips 326.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_attachment_from_path();
        if (checksum != 10768) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_attachment_from_path` checksum `10768`, library returned `{checksum}`");
        }
        // Check 172. `import_attachment_from_path_as` is separate from
        // `import_attachment_from_path`: 34516 against 10768.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_attachment_from_path_as();
        if (checksum != 34516) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_attachment_from_path_as` checksum `34516`, library returned `{checksum}`");
        }
        // Check 173. Only 56375 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_enex();
        if (checksum != 56375) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_enex` checksum `56375`, library returned `{checksum}`");
        }
        // Check 174. A mismatch leaves 323 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_epub();
        if (checksum != 36315) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_epub` checksum `36315`, library returned `{checksum}`");
        }
        // Check 175, reached after 174 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_html();
        if (checksum != 20239) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_html` checksum `20239`, library returned `{checksum}`");
        }
        // Check 176. Failing here skips 321.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_html_url();
        if (checksum != 29808) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_html_url` checksum `29808`, library returned `{checksum}`");
        }
        // Check 177. Any value other than 62560 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_jwpub();
        if (checksum != 62560) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_jwpub` checksum `62560`, library returned `{checksum}`");
        }
        // Check 178. A mismatch leaves 319 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_markdown();
        if (checksum != 8827) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_markdown` checksum `8827`, library returned `{checksum}`");
        }
        // Check 179, reached after 178 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_note();
        if (checksum != 49209) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_note` checksum `49209`, library returned `{checksum}`");
        }
        // Check 180. A failure skips 317.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_notion();
        if (checksum != 14979) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_notion` checksum `14979`, library returned `{checksum}`");
        }
        // Check 181. Exact equality with 55888 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_path();
        if (checksum != 55888) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_path` checksum `55888`, library returned `{checksum}`");
        }
        // Check 182, reached after 181 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_plan();
        if (checksum != 12562) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_plan` checksum `12562`, library returned `{checksum}`");
        }
        // Check 183. A mismatch leaves 314 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_pptx();
        if (checksum != 64542) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_pptx` checksum `64542`, library returned `{checksum}`");
        }
        // Check 184 ends the `import_` names. Only 9048 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_import_vault();
        if (checksum != 9048) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_import_vault` checksum `9048`, library returned `{checksum}`");
        }
        // Check 185. Failing here skips 312.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_inline_database_hosts();
        if (checksum != 40873) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_inline_database_hosts` checksum `40873`, library returned `{checksum}`");
        }
        // Check 186, reached after 185 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_is_org_vault();
        if (checksum != 44976) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_is_org_vault` checksum `44976`, library returned `{checksum}`");
        }
        // Check 187. A mismatch leaves 310 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_is_unlocked();
        if (checksum != 23253) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_is_unlocked` checksum `23253`, library returned `{checksum}`");
        }
        // Check 188 begins the `join_` names. Any value other than 17581 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_join_cancel();
        if (checksum != 17581) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_join_cancel` checksum `17581`, library returned `{checksum}`");
        }
        // Check 189. A failure skips 308.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_join_existing_vault();
        if (checksum != 15907) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_join_existing_vault` checksum `15907`, library returned `{checksum}`");
        }
        // Check 190, reached after 189 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_join_request_respond();
        if (checksum != 43352) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_join_request_respond` checksum `43352`, library returned `{checksum}`");
        }
        // Check 191. The `_signed` variant is its own entry, expecting 46300 against 43352 for the
        // plain one.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_join_request_respond_signed();
        if (checksum != 46300) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_join_request_respond_signed` checksum `46300`, library returned `{checksum}`");
        }
        // Check 192. A mismatch leaves 305 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_join_requests();
        if (checksum != 2884) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_join_requests` checksum `2884`, library returned `{checksum}`");
        }
        // Check 193. An exact match to 49204 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_join_send();
        if (checksum != 49204) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_join_send` checksum `49204`, library returned `{checksum}`");
        }
        // Check 194. Failing here skips 303.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_join_send_from_backup();
        if (checksum != 26227) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_join_send_from_backup` checksum `26227`, library returned `{checksum}`");
        }
        // Check 195, reached after 194 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_join_status();
        if (checksum != 37013) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_join_status` checksum `37013`, library returned `{checksum}`");
        }
        // Check 196. A mismatch leaves 301 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_join_stop();
        if (checksum != 36395) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_join_stop` checksum `36395`, library returned `{checksum}`");
        }
        // Check 197 begins the `list_` names. Only 53355 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_all_folder_files();
        if (checksum != 53355) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_all_folder_files` checksum `53355`, library returned `{checksum}`");
        }
        // Check 198. A failure skips 299.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_conflicted_docs();
        if (checksum != 46729) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_conflicted_docs` checksum `46729`, library returned `{checksum}`");
        }
        // Check 199, reached after 198 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_database_ids();
        if (checksum != 39295) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_database_ids` checksum `39295`, library returned `{checksum}`");
        }
        // Check 200. Reaching it means 199 entries agree, and a mismatch here leaves 297
        // unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_doc_versions();
        if (checksum != 44993) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_doc_versions` checksum `44993`, library returned `{checksum}`");
        }
        // Check 201. Any value other than 61065 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_documents();
        if (checksum != 61065) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_documents` checksum `61065`, library returned `{checksum}`");
        }
        // Check 202. `list_folder_files` is separate from `list_all_folder_files`: 32668 against
        // 53355.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_folder_files();
        if (checksum != 32668) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_folder_files` checksum `32668`, library returned `{checksum}`");
        }
        // Check 203. Failing here skips 294.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_folders();
        if (checksum != 31477) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_folders` checksum `31477`, library returned `{checksum}`");
        }
        // Check 204, reached after 203 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_note_children();
        if (checksum != 58715) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_note_children` checksum `58715`, library returned `{checksum}`");
        }
        // Check 205. A mismatch leaves 292 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_sections();
        if (checksum != 10002) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_sections` checksum `10002`, library returned `{checksum}`");
        }
        // Check 206. Exact equality with 33919 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_sidebar_blocks();
        if (checksum != 33919) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_sidebar_blocks` checksum `33919`, library returned `{checksum}`");
        }
        // Check 207. A failure skips 290.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_spreadsheet_ids();
        if (checksum != 18035) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_spreadsheet_ids` checksum `18035`, library returned `{checksum}`");
        }
        // Check 208. `list_spreadsheets` and `list_spreadsheet_ids` are separate entries.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_spreadsheets();
        if (checksum != 21284) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_spreadsheets` checksum `21284`, library returned `{checksum}`");
        }
        // Check 209, reached after 208 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_tags();
        if (checksum != 39650) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_tags` checksum `39650`, library returned `{checksum}`");
        }
        // Check 210. A mismatch leaves 287 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_tasks();
        if (checksum != 33046) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_tasks` checksum `33046`, library returned `{checksum}`");
        }
        // Check 211 ends the `list_` names. Only 37527 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_list_trash();
        if (checksum != 37527) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_list_trash` checksum `37527`, library returned `{checksum}`");
        }
        // Check 212. Failing here skips 285.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_load_document();
        if (checksum != 13409) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_load_document` checksum `13409`, library returned `{checksum}`");
        }
        // Check 213. `load_document_for_edit` is separate from `load_document`: 32995 against
        // 13409.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_load_document_for_edit();
        if (checksum != 32995) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_load_document_for_edit` checksum `32995`, library returned `{checksum}`");
        }
        // Check 214. A mismatch leaves 283 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_load_spreadsheet_for_edit();
        if (checksum != 23579) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_load_spreadsheet_for_edit` checksum `23579`, library returned `{checksum}`");
        }
        // Check 215, reached after 214 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_lock();
        if (checksum != 9210) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_lock` checksum `9210`, library returned `{checksum}`");
        }
        // Check 216. `lock_diag` is its own entry, apart from `lock`, and a failure here skips
        // 281.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_lock_diag();
        if (checksum != 18849) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_lock_diag` checksum `18849`, library returned `{checksum}`");
        }
        // Check 217. Any value other than 35311 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_manifest_fold_blocked();
        if (checksum != 35311) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_manifest_fold_blocked` checksum `35311`, library returned `{checksum}`");
        }
        // Check 218. A mismatch leaves 279 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_mark_sync_deleted_seen();
        if (checksum != 9155) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_mark_sync_deleted_seen` checksum `9155`, library returned `{checksum}`");
        }
        // Check 219, reached after 218 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_migrate_attachments_to_plaintext();
        if (checksum != 58288) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_migrate_attachments_to_plaintext` checksum `58288`, library returned `{checksum}`");
        }
        // Check 220. Failing here skips 277.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_move_document();
        if (checksum != 24066) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_move_document` checksum `24066`, library returned `{checksum}`");
        }
        // Check 221. Its expected 63429 also appears for the `memostapp_for_vault` constructor
        // check. Sharing the number does no harm, because each comparison reads only its own
        // function's result.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_move_documents();
        if (checksum != 63429) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_move_documents` checksum `63429`, library returned `{checksum}`");
        }
        // Check 222. A mismatch leaves 275 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_move_folder();
        if (checksum != 9135) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_move_folder` checksum `9135`, library returned `{checksum}`");
        }
        // Check 223. An exact match to 2253 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_move_folder_file();
        if (checksum != 2253) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_move_folder_file` checksum `2253`, library returned `{checksum}`");
        }
        // Check 224. A failure skips 273.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_note_cards();
        if (checksum != 51225) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_note_cards` checksum `51225`, library returned `{checksum}`");
        }
        // Check 225, reached after 224 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_notion_import_progress();
        if (checksum != 35032) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_notion_import_progress` checksum `35032`, library returned `{checksum}`");
        }
        // Check 226. `notion_plan` is separate from `notion_import_progress`, and a mismatch here
        // leaves 271 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_notion_plan();
        if (checksum != 47949) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_notion_plan` checksum `47949`, library returned `{checksum}`");
        }
        // Check 227 begins this object's `org_` names. Only 33595 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_org_enforce();
        if (checksum != 33595) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_org_enforce` checksum `33595`, library returned `{checksum}`");
        }
        // Check 228. Failing here skips 269.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_org_forget_share();
        if (checksum != 41538) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_org_forget_share` checksum `41538`, library returned `{checksum}`");
        }
        // Check 229. This `org_password` expects 57436, while `account_org_password` earlier
        // expects 57194, and the two are compared separately.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_org_password();
        if (checksum != 57436) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_org_password` checksum `57436`, library returned `{checksum}`");
        }
        // Check 230. A mismatch leaves 267 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_org_push_share();
        if (checksum != 55794) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_org_push_share` checksum `55794`, library returned `{checksum}`");
        }
        // Check 231, reached after 230 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_org_refresh();
        if (checksum != 25840) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_org_refresh` checksum `25840`, library returned `{checksum}`");
        }
        // Check 232. A failure skips 265.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_org_status();
        if (checksum != 39640) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_org_status` checksum `39640`, library returned `{checksum}`");
        }
        // Check 233. Any value other than 3778 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_pptx_import_available();
        if (checksum != 3778) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_pptx_import_available` checksum `3778`, library returned `{checksum}`");
        }
        // Check 234 begins the `pro_` names. A mismatch leaves 263 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_pro_claim_host();
        if (checksum != 17143) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_pro_claim_host` checksum `17143`, library returned `{checksum}`");
        }
        // Check 235, reached after 234 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_pro_clear();
        if (checksum != 22555) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_pro_clear` checksum `22555`, library returned `{checksum}`");
        }
        // Check 236. Failing here skips 261.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_pro_login();
        if (checksum != 59398) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_pro_login` checksum `59398`, library returned `{checksum}`");
        }
        // Check 237. Exact equality with 58805 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_pro_pair_poll();
        if (checksum != 58805) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_pro_pair_poll` checksum `58805`, library returned `{checksum}`");
        }
        // Check 238. A mismatch leaves 259 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_pro_pair_start();
        if (checksum != 47331) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_pro_pair_start` checksum `47331`, library returned `{checksum}`");
        }
        // Check 239. `pro_pair_start_fresh` is separate from `pro_pair_start`: 12588 against
        // 47331.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_pro_pair_start_fresh();
        if (checksum != 12588) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_pro_pair_start_fresh` checksum `12588`, library returned `{checksum}`");
        }
        // Check 240. A failure skips 257.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_pro_refresh();
        if (checksum != 9583) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_pro_refresh` checksum `9583`, library returned `{checksum}`");
        }
        // Check 241, reached after 240 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_pro_release_host();
        if (checksum != 58197) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_pro_release_host` checksum `58197`, library returned `{checksum}`");
        }
        // Check 242. A mismatch leaves 255 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_pro_status();
        if (checksum != 33955) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_pro_status` checksum `33955`, library returned `{checksum}`");
        }
        // Check 243 ends the `pro_` names. Only 42085 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_pro_verify();
        if (checksum != 42085) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_pro_verify` checksum `42085`, library returned `{checksum}`");
        }
        // Check 244. Failing here skips 253.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_purge_sync_deleted();
        if (checksum != 50864) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_purge_sync_deleted` checksum `50864`, library returned `{checksum}`");
        }
        // Check 245, reached after 244 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_read_attachment();
        if (checksum != 8550) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_read_attachment` checksum `8550`, library returned `{checksum}`");
        }
        // Check 246. A mismatch leaves 251 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_rebuild_index();
        if (checksum != 28554) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_rebuild_index` checksum `28554`, library returned `{checksum}`");
        }
        // Check 247. Any value other than 7452 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_regenerate_key_phrase();
        if (checksum != 7452) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_regenerate_key_phrase` checksum `7452`, library returned `{checksum}`");
        }
        // Check 248. A failure skips 249.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_relabel_transcript_speakers();
        if (checksum != 45501) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_relabel_transcript_speakers` checksum `45501`, library returned `{checksum}`");
        }
        // Check 249 is the middle one: 248 checks come before it and 248 after.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_relocate_index();
        if (checksum != 44069) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_relocate_index` checksum `44069`, library returned `{checksum}`");
        }
        // Check 250. An exact match to 11464 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_remember_password();
        if (checksum != 11464) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_remember_password` checksum `11464`, library returned `{checksum}`");
        }
        // Check 251. A mismatch leaves 246 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_removal_verification();
        if (checksum != 51240) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_removal_verification` checksum `51240`, library returned `{checksum}`");
        }
        // Check 252, reached after 251 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_remove_favorite();
        if (checksum != 57938) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_remove_favorite` checksum `57938`, library returned `{checksum}`");
        }
        // Check 253. `removed_and_verified` is separate from `removal_verification`, and failing
        // here skips 244.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_removed_and_verified();
        if (checksum != 18796) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_removed_and_verified` checksum `18796`, library returned `{checksum}`");
        }
        // Check 254 begins the `rename_` names. Only 41332 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_rename_document();
        if (checksum != 41332) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_rename_document` checksum `41332`, library returned `{checksum}`");
        }
        // Check 255. A mismatch leaves 242 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_rename_folder();
        if (checksum != 27610) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_rename_folder` checksum `27610`, library returned `{checksum}`");
        }
        // Check 256, reached after 255 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_rename_folder_file();
        if (checksum != 30436) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_rename_folder_file` checksum `30436`, library returned `{checksum}`");
        }
        // Check 257 begins the `reorder_` names. A failure skips 240.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_reorder_documents();
        if (checksum != 26672) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_reorder_documents` checksum `26672`, library returned `{checksum}`");
        }
        // Check 258. Its expected 16738 is shared with the later `discoveryprovider_peers` check.
        // This causes no clash, since each check compares only its own call's result.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_reorder_folders();
        if (checksum != 16738) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_reorder_folders` checksum `16738`, library returned `{checksum}`");
        }
        // Check 259. A mismatch leaves 238 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_reorder_note_children();
        if (checksum != 5277) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_reorder_note_children` checksum `5277`, library returned `{checksum}`");
        }
        // Check 260. Any value other than 43299 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_reorder_sections();
        if (checksum != 43299) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_reorder_sections` checksum `43299`, library returned `{checksum}`");
        }
        // Check 261. Failing here skips 236.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_reorder_sidebar_blocks();
        if (checksum != 7363) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_reorder_sidebar_blocks` checksum `7363`, library returned `{checksum}`");
        }
        // Check 262. `reorder_sidebar_children` and `reorder_sidebar_blocks` are separate: 47266
        // against 7363.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_reorder_sidebar_children();
        if (checksum != 47266) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_reorder_sidebar_children` checksum `47266`, library returned `{checksum}`");
        }
        // Check 263. A mismatch leaves 234 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_replace_attachment();
        if (checksum != 41603) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_replace_attachment` checksum `41603`, library returned `{checksum}`");
        }
        // Check 264, reached after 263 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_replace_late_legacy_manifest();
        if (checksum != 16277) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_replace_late_legacy_manifest` checksum `16277`, library returned `{checksum}`");
        }
        // Check 265. A failure skips 232.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_require_add_beside();
        if (checksum != 11396) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_require_add_beside` checksum `11396`, library returned `{checksum}`");
        }
        // Check 266. Exact equality with 15126 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_reset_editing();
        if (checksum != 15126) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_reset_editing` checksum `15126`, library returned `{checksum}`");
        }
        // Check 267. A mismatch leaves 230 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_resolve_held_deletions();
        if (checksum != 47435) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_resolve_held_deletions` checksum `47435`, library returned `{checksum}`");
        }
        // Check 268 begins the `restore_` names and is reached after 267 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_restore_doc_version();
        if (checksum != 49594) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_restore_doc_version` checksum `49594`, library returned `{checksum}`");
        }
        // Check 269. Its 42056 also appears for `mcplistener_vault_changed` near the end, with no
        // effect on either check, since each comparison is separate.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_restore_document();
        if (checksum != 42056) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_restore_document` checksum `42056`, library returned `{checksum}`");
        }
        // Check 270. Failing here skips 227.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_restore_folder();
        if (checksum != 59384) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_restore_folder` checksum `59384`, library returned `{checksum}`");
        }
        // Check 271. `restore_folder_file` is separate from `restore_folder`: 32873 against 59384.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_restore_folder_file();
        if (checksum != 32873) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_restore_folder_file` checksum `32873`, library returned `{checksum}`");
        }
        // Check 272. A mismatch leaves 225 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_restore_severed_attachments();
        if (checksum != 41131) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_restore_severed_attachments` checksum `41131`, library returned `{checksum}`");
        }
        // Check 273. Only 55871 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_restore_sync_deleted();
        if (checksum != 55871) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_restore_sync_deleted` checksum `55871`, library returned `{checksum}`");
        }
        // Check 274. A failure skips 223.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_row_database_id();
        if (checksum != 42486) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_row_database_id` checksum `42486`, library returned `{checksum}`");
        }
        // Check 275. The plural `row_database_ids` is a separate entry from the singular
        // `row_database_id`.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_row_database_ids();
        if (checksum != 54613) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_row_database_ids` checksum `54613`, library returned `{checksum}`");
        }
        // Check 276 begins the `save_` names. A mismatch leaves 221 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_save_document();
        if (checksum != 58457) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_save_document` checksum `58457`, library returned `{checksum}`");
        }
        // Check 277, reached after 276 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_save_document_body_edit();
        if (checksum != 10995) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_save_document_body_edit` checksum `10995`, library returned `{checksum}`");
        }
        // Check 278. Failing here skips 219.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_save_document_body_edit_after_live();
        if (checksum != 62423) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_save_document_body_edit_after_live` checksum `62423`, library returned `{checksum}`");
        }
        // Check 279. The `_stamped` and `_after_live` variants each have their own expected
        // number, so one matching proves nothing about the other.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_save_document_body_edit_stamped();
        if (checksum != 3483) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_save_document_body_edit_stamped` checksum `3483`, library returned `{checksum}`");
        }
        // Check 280. A mismatch leaves 217 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_save_document_edit();
        if (checksum != 50408) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_save_document_edit` checksum `50408`, library returned `{checksum}`");
        }
        // Check 281. Any value other than 2111 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_save_spreadsheet_edit();
        if (checksum != 2111) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_save_spreadsheet_edit` checksum `2111`, library returned `{checksum}`");
        }
        // Check 282. A failure skips 215.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_search();
        if (checksum != 20765) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_search` checksum `20765`, library returned `{checksum}`");
        }
        // Check 283. `search_attachments` and `search_with_attachments` are different entries:
        // 14612 against 2977.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_search_attachments();
        if (checksum != 14612) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_search_attachments` checksum `14612`, library returned `{checksum}`");
        }
        // Check 284. A mismatch leaves 213 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_search_with_attachments();
        if (checksum != 2977) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_search_with_attachments` checksum `2977`, library returned `{checksum}`");
        }
        // Check 285, reached after 284 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_security_migrate_on_start();
        if (checksum != 45528) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_security_migrate_on_start` checksum `45528`, library returned `{checksum}`");
        }
        // Check 286. Failing here skips 211.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_security_migrate_open_vault();
        if (checksum != 41488) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_security_migrate_open_vault` checksum `41488`, library returned `{checksum}`");
        }
        // Check 287 begins the long run of `set_` names. An exact match to 32700 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_default_account();
        if (checksum != 32700) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_default_account` checksum `32700`, library returned `{checksum}`");
        }
        // Check 288. A mismatch leaves 209 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_disconnecting_account();
        if (checksum != 29303) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_disconnecting_account` checksum `29303`, library returned `{checksum}`");
        }
        // Check 289, reached after 288 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_doc_properties();
        if (checksum != 62487) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_doc_properties` checksum `62487`, library returned `{checksum}`");
        }
        // Check 290. A failure skips 207.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_editing_doc();
        if (checksum != 29896) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_editing_doc` checksum `29896`, library returned `{checksum}`");
        }
        // Check 291. Only 53585 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_favorites();
        if (checksum != 53585) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_favorites` checksum `53585`, library returned `{checksum}`");
        }
        // Check 292. A mismatch leaves 205 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_host_account();
        if (checksum != 48386) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_host_account` checksum `48386`, library returned `{checksum}`");
        }
        // Check 293, reached after 292 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_index_base_dir();
        if (checksum != 53047) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_index_base_dir` checksum `53047`, library returned `{checksum}`");
        }
        // Check 294. Failing here skips 203.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_join_account();
        if (checksum != 30284) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_join_account` checksum `30284`, library returned `{checksum}`");
        }
        // Check 295. `set_locale` is separate from `set_system_locale` further on: 44000 against
        // 45211.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_locale();
        if (checksum != 44000) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_locale` checksum `44000`, library returned `{checksum}`");
        }
        // Check 296. A mismatch leaves 201 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_note_parent();
        if (checksum != 65415) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_note_parent` checksum `65415`, library returned `{checksum}`");
        }
        // Check 297. This `set_org_password` expects 5325, independent of
        // `account_set_org_password` at 35297.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_org_password();
        if (checksum != 5325) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_org_password` checksum `5325`, library returned `{checksum}`");
        }
        // Check 298. A failure skips 199.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_org_vault();
        if (checksum != 65375) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_org_vault` checksum `65375`, library returned `{checksum}`");
        }
        // Check 299, reached after 298 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_refuse_foreign_spaces();
        if (checksum != 64688) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_refuse_foreign_spaces` checksum `64688`, library returned `{checksum}`");
        }
        // Check 300. A mismatch leaves 197 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_settings_json();
        if (checksum != 15941) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_settings_json` checksum `15941`, library returned `{checksum}`");
        }
        // Check 301. This setter's 35125 and the matching getter's 48958 later are compared
        // independently.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_co_edit_interval_secs();
        if (checksum != 35125) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_co_edit_interval_secs` checksum `35125`, library returned `{checksum}`");
        }
        // Check 302. 43590 is expected here and again for `vault_adopt_space_password`, and
        // sharing a number does not link the two checks.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_host();
        if (checksum != 43590) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_host` checksum `43590`, library returned `{checksum}`");
        }
        // Check 303. Failing here skips 194.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_host_max_sessions();
        if (checksum != 31277) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_host_max_sessions` checksum `31277`, library returned `{checksum}`");
        }
        // Check 304, reached after 303 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_host_port();
        if (checksum != 20253) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_host_port` checksum `20253`, library returned `{checksum}`");
        }
        // Check 305. A mismatch leaves 192 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_ignore_patterns();
        if (checksum != 12129) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_ignore_patterns` checksum `12129`, library returned `{checksum}`");
        }
        // Check 306. Any value other than 27630 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_interval_secs();
        if (checksum != 27630) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_interval_secs` checksum `27630`, library returned `{checksum}`");
        }
        // Check 307. A failure skips 190.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_wan_enabled();
        if (checksum != 42676) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_wan_enabled` checksum `42676`, library returned `{checksum}`");
        }
        // Check 308, reached after 307 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_wan_server();
        if (checksum != 25937) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_wan_server` checksum `25937`, library returned `{checksum}`");
        }
        // Check 309. A mismatch leaves 188 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_system_locale();
        if (checksum != 45211) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_system_locale` checksum `45211`, library returned `{checksum}`");
        }
        // Check 310. Exact equality with 37764 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_task_checked();
        if (checksum != 37764) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_task_checked` checksum `37764`, library returned `{checksum}`");
        }
        // Check 311. `set_vault_backup_enabled` is separate from `account_set_backup_enabled`, and
        // failing here skips 186.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_set_vault_backup_enabled();
        if (checksum != 55934) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_set_vault_backup_enabled` checksum `55934`, library returned `{checksum}`");
        }
        // Check 312, reached after 311 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_severed_attachment_events();
        if (checksum != 30101) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_severed_attachment_events` checksum `30101`, library returned `{checksum}`");
        }
        // Check 313. A mismatch leaves 184 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_space_password_change();
        if (checksum != 52062) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_space_password_change` checksum `52062`, library returned `{checksum}`");
        }
        // Check 314. Only 55760 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_suggested_host_max_sessions();
        if (checksum != 55760) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_suggested_host_max_sessions` checksum `55760`, library returned `{checksum}`");
        }
        // Check 315 begins the `sync_` names. A failure skips 182.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_activity();
        if (checksum != 4962) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_activity` checksum `4962`, library returned `{checksum}`");
        }
        // Check 316, reached after 315 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_add_peer();
        if (checksum != 45916) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_add_peer` checksum `45916`, library returned `{checksum}`");
        }
        // Check 317. A mismatch leaves 180 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_co_edit_interval_secs();
        if (checksum != 48958) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_co_edit_interval_secs` checksum `48958`, library returned `{checksum}`");
        }
        // Check 318. Any value other than 17137 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_deleted_docs();
        if (checksum != 17137) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_deleted_docs` checksum `17137`, library returned `{checksum}`");
        }
        // Check 319. Failing here skips 178.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_deleted_unseen();
        if (checksum != 59898) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_deleted_unseen` checksum `59898`, library returned `{checksum}`");
        }
        // Check 320, reached after 319 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_ever_completed();
        if (checksum != 50163) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_ever_completed` checksum `50163`, library returned `{checksum}`");
        }
        // Check 321. A mismatch leaves 176 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_host();
        if (checksum != 21553) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_host` checksum `21553`, library returned `{checksum}`");
        }
        // Check 322. This getter's 47710 is separate from the setter's 31277 earlier.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_host_max_sessions();
        if (checksum != 47710) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_host_max_sessions` checksum `47710`, library returned `{checksum}`");
        }
        // Check 323. A failure skips 174.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_host_port();
        if (checksum != 59133) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_host_port` checksum `59133`, library returned `{checksum}`");
        }
        // Check 324. An exact match to 25389 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_ignore_defaults();
        if (checksum != 25389) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_ignore_defaults` checksum `25389`, library returned `{checksum}`");
        }
        // Check 325. A mismatch leaves 172 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_ignore_patterns();
        if (checksum != 46915) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_ignore_patterns` checksum `46915`, library returned `{checksum}`");
        }
        // Check 326, reached after 325 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_interval_secs();
        if (checksum != 14203) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_interval_secs` checksum `14203`, library returned `{checksum}`");
        }
        // Check 327. Failing here skips 170.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_is_running();
        if (checksum != 1043) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_is_running` checksum `1043`, library returned `{checksum}`");
        }
        // Check 328. Only 24274 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_start();
        if (checksum != 24274) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_start` checksum `24274`, library returned `{checksum}`");
        }
        // Check 329. A mismatch leaves 168 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_status();
        if (checksum != 3344) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_status` checksum `3344`, library returned `{checksum}`");
        }
        // Check 330. `sync_status_full` is separate from `sync_status`: 17033 against 3344.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_status_full();
        if (checksum != 17033) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_status_full` checksum `17033`, library returned `{checksum}`");
        }
        // Check 331. A failure skips 166.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_stop();
        if (checksum != 26690) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_stop` checksum `26690`, library returned `{checksum}`");
        }
        // Check 332. `sync_stop_begin` and `sync_stop_finish` are checked apart from `sync_stop`
        // and from each other.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_stop_begin();
        if (checksum != 19436) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_stop_begin` checksum `19436`, library returned `{checksum}`");
        }
        // Check 333. A mismatch leaves 164 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_stop_finish();
        if (checksum != 11431) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_stop_finish` checksum `11431`, library returned `{checksum}`");
        }
        // Check 334, reached after 333 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_wan_enabled();
        if (checksum != 28767) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_wan_enabled` checksum `28767`, library returned `{checksum}`");
        }
        // Check 335 ends the `sync_` names. Failing here skips 162.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_sync_wan_server();
        if (checksum != 29539) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_sync_wan_server` checksum `29539`, library returned `{checksum}`");
        }
        // Check 336. Any value other than 32449 throws, and the message names the entry exactly as
        // written.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_t();
        if (checksum != 32449) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_t` checksum `32449`, library returned `{checksum}`");
        }
        // Check 337. A mismatch leaves 160 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_unlock();
        if (checksum != 8102) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_unlock` checksum `8102`, library returned `{checksum}`");
        }
        // Check 338. `unlock_cached` and `unlock_device` are each separate from plain `unlock`.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_unlock_cached();
        if (checksum != 16629) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_unlock_cached` checksum `16629`, library returned `{checksum}`");
        }
        // Check 339. A failure skips 158.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_unlock_device();
        if (checksum != 17962) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_unlock_device` checksum `17962`, library returned `{checksum}`");
        }
        // Check 340, reached after 339 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_update_folder();
        if (checksum != 60936) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_update_folder` checksum `60936`, library returned `{checksum}`");
        }
        // Check 341 begins this object's `vault_` methods, 55 checks running through 395. A
        // mismatch leaves 156 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_account();
        if (checksum != 3943) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_account` checksum `3943`, library returned `{checksum}`");
        }
        // Check 342. Exact equality with 60704 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_account_state();
        if (checksum != 60704) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_account_state` checksum `60704`, library returned `{checksum}`");
        }
        // Check 343. Failing here skips 154.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_add_account_as_owner();
        if (checksum != 53016) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_add_account_as_owner` checksum `53016`, library returned `{checksum}`");
        }
        // Check 344, reached after 343 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_add_participant();
        if (checksum != 37790) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_add_participant` checksum `37790`, library returned `{checksum}`");
        }
        // Check 345. A mismatch leaves 152 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_adopt_identity();
        if (checksum != 25378) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_adopt_identity` checksum `25378`, library returned `{checksum}`");
        }
        // Check 346. 43590 repeats the `set_sync_host` value, and each check still depends only on
        // its own call.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_adopt_space_password();
        if (checksum != 43590) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_adopt_space_password` checksum `43590`, library returned `{checksum}`");
        }
        // Check 347. A failure skips 150.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_eligibility();
        if (checksum != 58338) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_eligibility` checksum `58338`, library returned `{checksum}`");
        }
        // Check 348. Only 8159 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_enabled();
        if (checksum != 8159) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_enabled` checksum `8159`, library returned `{checksum}`");
        }
        // Check 349. A mismatch leaves 148 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_forget();
        if (checksum != 61446) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_forget` checksum `61446`, library returned `{checksum}`");
        }
        // Check 350, reached after 349 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_list();
        if (checksum != 10596) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_list` checksum `10596`, library returned `{checksum}`");
        }
        // Check 351. Failing here skips 146.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_push();
        if (checksum != 2691) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_push` checksum `2691`, library returned `{checksum}`");
        }
        // Check 352. Any value other than 54495 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_claim_identity_as_owner();
        if (checksum != 54495) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_claim_identity_as_owner` checksum `54495`, library returned `{checksum}`");
        }
        // Check 353. A mismatch leaves 144 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_clear_account();
        if (checksum != 57894) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_clear_account` checksum `57894`, library returned `{checksum}`");
        }
        // Check 354, reached after 353 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_confirm_device();
        if (checksum != 41123) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_confirm_device` checksum `41123`, library returned `{checksum}`");
        }
        // Check 355. A failure skips 142.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_confirm_owner_fingerprint();
        if (checksum != 19139) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_confirm_owner_fingerprint` checksum `19139`, library returned `{checksum}`");
        }
        // Check 356. The several `_fingerprint` names in this group each have their own number.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_device_key_fingerprint();
        if (checksum != 17343) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_device_key_fingerprint` checksum `17343`, library returned `{checksum}`");
        }
        // Check 357. A mismatch leaves 140 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_devices_trust();
        if (checksum != 45180) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_devices_trust` checksum `45180`, library returned `{checksum}`");
        }
        // Check 358. An exact match to 30696 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_effective_account();
        if (checksum != 30696) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_effective_account` checksum `30696`, library returned `{checksum}`");
        }
        // Check 359. Failing here skips 138.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_id();
        if (checksum != 11298) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_id` checksum `11298`, library returned `{checksum}`");
        }
        // Check 360, reached after 359 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_identity_deferred();
        if (checksum != 17834) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_identity_deferred` checksum `17834`, library returned `{checksum}`");
        }
        // Check 361. This method is separate from the free function `vault_inspect_join_target`
        // checked near the start.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_inspect_join_target_for_grant();
        if (checksum != 60360) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_inspect_join_target_for_grant` checksum `60360`, library returned `{checksum}`");
        }
        // Check 362. A mismatch leaves 135 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_key_phrase();
        if (checksum != 2481) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_key_phrase` checksum `2481`, library returned `{checksum}`");
        }
        // Check 363. Only 4247 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_local_identity();
        if (checksum != 4247) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_local_identity` checksum `4247`, library returned `{checksum}`");
        }
        // Check 364. A failure skips 133.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_needs_space_password();
        if (checksum != 49889) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_needs_space_password` checksum `49889`, library returned `{checksum}`");
        }
        // Check 365, reached after 364 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_override_owner_key();
        if (checksum != 61289) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_override_owner_key` checksum `61289`, library returned `{checksum}`");
        }
        // Check 366. A mismatch leaves 131 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_own_owner_key_fingerprint();
        if (checksum != 50410) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_own_owner_key_fingerprint` checksum `50410`, library returned `{checksum}`");
        }
        // Check 367. Any value other than 55195 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_owner_key_candidates();
        if (checksum != 55195) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_owner_key_candidates` checksum `55195`, library returned `{checksum}`");
        }
        // Check 368. Failing here skips 129.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_owner_key_fingerprint();
        if (checksum != 2206) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_owner_key_fingerprint` checksum `2206`, library returned `{checksum}`");
        }
        // Check 369, reached after 368 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_owner_key_unpublished();
        if (checksum != 26523) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_owner_key_unpublished` checksum `26523`, library returned `{checksum}`");
        }
        // Check 370. A mismatch leaves 127 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_path();
        if (checksum != 48355) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_path` checksum `48355`, library returned `{checksum}`");
        }
        // Check 371. Exact equality with 22274 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_pending_device_confirmations();
        if (checksum != 22274) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_pending_device_confirmations` checksum `22274`, library returned `{checksum}`");
        }
        // Check 372. A failure skips 125.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_publish_owner_key();
        if (checksum != 44282) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_publish_owner_key` checksum `44282`, library returned `{checksum}`");
        }
        // Check 373, reached after 372 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_refresh_this_device();
        if (checksum != 12186) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_refresh_this_device` checksum `12186`, library returned `{checksum}`");
        }
        // Check 374. A mismatch leaves 123 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_reject_device();
        if (checksum != 5805) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_reject_device` checksum `5805`, library returned `{checksum}`");
        }
        // Check 375. `vault_remove_devices` is separate from the singular `vault_remove_device`.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_device();
        if (checksum != 35967) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_device` checksum `35967`, library returned `{checksum}`");
        }
        // Check 376. Failing here skips 121.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_devices();
        if (checksum != 30664) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_devices` checksum `30664`, library returned `{checksum}`");
        }
        // Check 377. Only 36267 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_user();
        if (checksum != 36267) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_user` checksum `36267`, library returned `{checksum}`");
        }
        // Check 378. The `_signed` variant is separate, at 12420 against 36267 above, and a
        // mismatch here leaves 119 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_user_signed();
        if (checksum != 12420) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_user_signed` checksum `12420`, library returned `{checksum}`");
        }
        // Check 379, reached after 378 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_removed_notice_key();
        if (checksum != 53133) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_removed_notice_key` checksum `53133`, library returned `{checksum}`");
        }
        // Check 380. A failure skips 117.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_repin_owner_key();
        if (checksum != 9447) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_repin_owner_key` checksum `9447`, library returned `{checksum}`");
        }
        // Check 381. Any value other than 59886 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_restore_apply_defaults();
        if (checksum != 59886) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_restore_apply_defaults` checksum `59886`, library returned `{checksum}`");
        }
        // Check 382. A mismatch leaves 115 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_roster_for_review();
        if (checksum != 22240) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_roster_for_review` checksum `22240`, library returned `{checksum}`");
        }
        // Check 383, reached after 382 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_self_removed_by_roster();
        if (checksum != 63638) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_self_removed_by_roster` checksum `63638`, library returned `{checksum}`");
        }
        // Check 384. Failing here skips 113.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_account();
        if (checksum != 6161) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_account` checksum `6161`, library returned `{checksum}`");
        }
        // Check 385. An exact match to 13629 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_default_grant();
        if (checksum != 13629) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_default_grant` checksum `13629`, library returned `{checksum}`");
        }
        // Check 386. Each `_signed` variant in this run is compared apart from its plain
        // counterpart, and a mismatch here leaves 111 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_default_grant_signed();
        if (checksum != 15078) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_default_grant_signed` checksum `15078`, library returned `{checksum}`");
        }
        // Check 387, reached after 386 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_section_grant();
        if (checksum != 26099) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_section_grant` checksum `26099`, library returned `{checksum}`");
        }
        // Check 388. A failure skips 109.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_section_grant_signed();
        if (checksum != 58150) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_section_grant_signed` checksum `58150`, library returned `{checksum}`");
        }
        // Check 389. Only 44905 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_user_role();
        if (checksum != 44905) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_user_role` checksum `44905`, library returned `{checksum}`");
        }
        // Check 390. A mismatch leaves 107 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_user_role_signed();
        if (checksum != 10525) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_user_role_signed` checksum `10525`, library returned `{checksum}`");
        }
        // Check 391, reached after 390 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_stale_devices();
        if (checksum != 47506) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_stale_devices` checksum `47506`, library returned `{checksum}`");
        }
        // Check 392. This method expects 32956, separate from the free function
        // `vault_stats_locked` at 18896.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_stats();
        if (checksum != 32956) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_stats` checksum `32956`, library returned `{checksum}`");
        }
        // Check 393. Failing here skips 104.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_trust_state();
        if (checksum != 24766) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_trust_state` checksum `24766`, library returned `{checksum}`");
        }
        // Check 394. Any value other than 47500 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_unshared_changes();
        if (checksum != 47500) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_unshared_changes` checksum `47500`, library returned `{checksum}`");
        }
        // Check 395 ends the `memostapp` methods. A mismatch leaves 102 untested: the
        // `memostvaults` group and everything after it.
        checksum = uniffi_quanotro_ffi_checksum_method_memostapp_vault_users();
        if (checksum != 59801) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostapp_vault_users` checksum `59801`, library returned `{checksum}`");
        }
        // Check 396 opens the 48 `memostvaults` method checks, again in name order, and is reached
        // after 395 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_active_session();
        if (checksum != 61431) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_active_session` checksum `61431`, library returned `{checksum}`");
        }
        // Check 397. A failure skips 100.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_active_vault_id();
        if (checksum != 10643) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_active_vault_id` checksum `10643`, library returned `{checksum}`");
        }
        // Check 398. Exact equality with 58404 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_adopt();
        if (checksum != 58404) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_adopt` checksum `58404`, library returned `{checksum}`");
        }
        // Check 399. A mismatch leaves 98 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_ai_space_settings();
        if (checksum != 35406) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_ai_space_settings` checksum `35406`, library returned `{checksum}`");
        }
        // Check 400, reached after 399 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_cli_bin_on_path();
        if (checksum != 55723) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_cli_bin_on_path` checksum `55723`, library returned `{checksum}`");
        }
        // Check 401. Failing here skips 96.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_delete_semantic_index();
        if (checksum != 56452) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_delete_semantic_index` checksum `56452`, library returned `{checksum}`");
        }
        // Check 402. Only 58023 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_entry();
        if (checksum != 58023) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_entry` checksum `58023`, library returned `{checksum}`");
        }
        // Check 403. 338 is the second smallest expected value here and is tested the same way. A
        // mismatch leaves 94 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_has_cached_password();
        if (checksum != 338) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_has_cached_password` checksum `338`, library returned `{checksum}`");
        }
        // Check 404, reached after 403 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_install_agent_skill();
        if (checksum != 35799) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_install_agent_skill` checksum `35799`, library returned `{checksum}`");
        }
        // Check 405. A failure skips 92.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_install_cli_symlink();
        if (checksum != 42088) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_install_cli_symlink` checksum `42088`, library returned `{checksum}`");
        }
        // Check 406. Any value other than 35437 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_list();
        if (checksum != 35437) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_list` checksum `35437`, library returned `{checksum}`");
        }
        // Check 407 begins the `mcp_` names. A mismatch leaves 90 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_activity();
        if (checksum != 60772) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_activity` checksum `60772`, library returned `{checksum}`");
        }
        // Check 408, reached after 407 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_claude_code_command();
        if (checksum != 16648) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_claude_code_command` checksum `16648`, library returned `{checksum}`");
        }
        // Check 409. Failing here skips 88.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_client_usage();
        if (checksum != 16873) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_client_usage` checksum `16873`, library returned `{checksum}`");
        }
        // Check 410. `mcp_clients` sorts after `mcp_client_usage` because underscore comes before
        // `s`.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_clients();
        if (checksum != 59891) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_clients` checksum `59891`, library returned `{checksum}`");
        }
        // Check 411. A mismatch leaves 86 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_decide_client();
        if (checksum != 56630) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_decide_client` checksum `56630`, library returned `{checksum}`");
        }
        // Check 412. An exact match to 10116 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_enabled();
        if (checksum != 10116) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_enabled` checksum `10116`, library returned `{checksum}`");
        }
        // Check 413. A failure skips 84.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_claude_desktop();
        if (checksum != 24229) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_claude_desktop` checksum `24229`, library returned `{checksum}`");
        }
        // Check 414. The `_in` variant is separate from the name above it: 36253 against 24229.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_claude_desktop_in();
        if (checksum != 36253) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_claude_desktop_in` checksum `36253`, library returned `{checksum}`");
        }
        // Check 415. A mismatch leaves 82 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_codex();
        if (checksum != 49654) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_codex` checksum `49654`, library returned `{checksum}`");
        }
        // Check 416. This `_in` variant also has its own number: 34291 against 49654.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_codex_in();
        if (checksum != 34291) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_codex_in` checksum `34291`, library returned `{checksum}`");
        }
        // Check 417. Failing here skips 80.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_is_running();
        if (checksum != 3820) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_is_running` checksum `3820`, library returned `{checksum}`");
        }
        // Check 418, reached after 417 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_remove_client();
        if (checksum != 22565) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_remove_client` checksum `22565`, library returned `{checksum}`");
        }
        // Check 419. A mismatch leaves 78 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_set_focus();
        if (checksum != 52079) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_set_focus` checksum `52079`, library returned `{checksum}`");
        }
        // Check 420. Only 35859 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_set_socket_dir();
        if (checksum != 35859) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_set_socket_dir` checksum `35859`, library returned `{checksum}`");
        }
        // Check 421 ends the `mcp_` names. A failure skips 76.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_start();
        if (checksum != 17649) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_start` checksum `17649`, library returned `{checksum}`");
        }
        // Check 422, reached after 421 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_register();
        if (checksum != 25921) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_register` checksum `25921`, library returned `{checksum}`");
        }
        // Check 423. A mismatch leaves 74 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_register_open_vault();
        if (checksum != 3204) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_register_open_vault` checksum `3204`, library returned `{checksum}`");
        }
        // Check 424. Any value other than 37533 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_remove();
        if (checksum != 37533) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_remove` checksum `37533`, library returned `{checksum}`");
        }
        // Check 425. Failing here skips 72.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_semantic_enabled();
        if (checksum != 46792) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_semantic_enabled` checksum `46792`, library returned `{checksum}`");
        }
        // Check 426, reached after 425 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_semantic_status();
        if (checksum != 5647) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_semantic_status` checksum `5647`, library returned `{checksum}`");
        }
        // Check 427. `session` is separate from `active_session` at the start of this group, and a
        // mismatch here leaves 70 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_session();
        if (checksum != 1623) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_session` checksum `1623`, library returned `{checksum}`");
        }
        // Check 428 begins this object's `set_` names. Exact equality with 62436 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_set_active();
        if (checksum != 62436) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_set_active` checksum `62436`, library returned `{checksum}`");
        }
        // Check 429. A failure skips 68.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_set_ai_space_settings();
        if (checksum != 33052) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_set_ai_space_settings` checksum `33052`, library returned `{checksum}`");
        }
        // Check 430, reached after 429 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_set_appearance();
        if (checksum != 33121) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_set_appearance` checksum `33121`, library returned `{checksum}`");
        }
        // Check 431. A mismatch leaves 66 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_set_mcp_enabled();
        if (checksum != 4914) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_set_mcp_enabled` checksum `4914`, library returned `{checksum}`");
        }
        // Check 432. Only 64025 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_set_order();
        if (checksum != 64025) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_set_order` checksum `64025`, library returned `{checksum}`");
        }
        // Check 433. Failing here skips 64.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_set_path();
        if (checksum != 38553) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_set_path` checksum `38553`, library returned `{checksum}`");
        }
        // Check 434, reached after 433 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_set_semantic_enabled();
        if (checksum != 4355) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_set_semantic_enabled` checksum `4355`, library returned `{checksum}`");
        }
        // Check 435 begins the `snapshot_` names. A mismatch leaves 62 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_check_destination();
        if (checksum != 7808) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_check_destination` checksum `7808`, library returned `{checksum}`");
        }
        // Check 436. Any value other than 15415 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_check_settings_password();
        if (checksum != 15415) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_check_settings_password` checksum `15415`, library returned `{checksum}`");
        }
        // Check 437. A failure skips 60.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_check_space_password();
        if (checksum != 25284) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_check_space_password` checksum `25284`, library returned `{checksum}`");
        }
        // Check 438, reached after 437 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_create();
        if (checksum != 45611) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_create` checksum `45611`, library returned `{checksum}`");
        }
        // Check 439. A mismatch leaves 58 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_inspect();
        if (checksum != 54938) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_inspect` checksum `54938`, library returned `{checksum}`");
        }
        // Check 440. An exact match to 63337 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_restore();
        if (checksum != 63337) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_restore` checksum `63337`, library returned `{checksum}`");
        }
        // Check 441. Failing here skips 56.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_space_names();
        if (checksum != 24381) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_space_names` checksum `24381`, library returned `{checksum}`");
        }
        // Check 442. 267 is the smallest expected value in the method, and a mismatch here leaves
        // 55 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_stop_all_sync();
        if (checksum != 267) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_stop_all_sync` checksum `267`, library returned `{checksum}`");
        }
        // Check 443 ends the `memostvaults` methods. A failure skips 54.
        checksum = uniffi_quanotro_ffi_checksum_method_memostvaults_touch_opened();
        if (checksum != 32641) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_memostvaults_touch_opened` checksum `32641`, library returned `{checksum}`");
        }
        // Check 444 opens the seven `speechmodels` method checks and is reached after 443 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_speechmodels_catalog();
        if (checksum != 56640) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechmodels_catalog` checksum `56640`, library returned `{checksum}`");
        }
        // Check 445. A mismatch leaves 52 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_speechmodels_delete_model();
        if (checksum != 18844) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechmodels_delete_model` checksum `18844`, library returned `{checksum}`");
        }
        // Check 446. Only 13704 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_speechmodels_download_cancel();
        if (checksum != 13704) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechmodels_download_cancel` checksum `13704`, library returned `{checksum}`");
        }
        // Check 447. Failing here skips 50.
        checksum = uniffi_quanotro_ffi_checksum_method_speechmodels_download_progress();
        if (checksum != 44485) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechmodels_download_progress` checksum `44485`, library returned `{checksum}`");
        }
        // Check 448. The three `download_` names are compared separately.
        checksum = uniffi_quanotro_ffi_checksum_method_speechmodels_download_start();
        if (checksum != 43317) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechmodels_download_start` checksum `43317`, library returned `{checksum}`");
        }
        // Check 449. A mismatch leaves 48 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_speechmodels_model_path();
        if (checksum != 45271) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechmodels_model_path` checksum `45271`, library returned `{checksum}`");
        }
        // Check 450 ends the `speechmodels` group. A failure skips 47.
        checksum = uniffi_quanotro_ffi_checksum_method_speechmodels_speaker_model();
        if (checksum != 40911) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechmodels_speaker_model` checksum `40911`, library returned `{checksum}`");
        }
        // Check 451 opens the eight `speechsession` method checks and is reached after 450
        // matches.
        checksum = uniffi_quanotro_ffi_checksum_method_speechsession_cancel();
        if (checksum != 59598) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechsession_cancel` checksum `59598`, library returned `{checksum}`");
        }
        // Check 452. A mismatch leaves 45 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_speechsession_finish();
        if (checksum != 50873) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechsession_finish` checksum `50873`, library returned `{checksum}`");
        }
        // Check 453. Any value other than 5515 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_speechsession_flush_chunk();
        if (checksum != 5515) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechsession_flush_chunk` checksum `5515`, library returned `{checksum}`");
        }
        // Check 454. Failing here skips 43.
        checksum = uniffi_quanotro_ffi_checksum_method_speechsession_hold();
        if (checksum != 43066) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechsession_hold` checksum `43066`, library returned `{checksum}`");
        }
        // Check 455, reached after 454 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_speechsession_push_samples();
        if (checksum != 56343) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechsession_push_samples` checksum `56343`, library returned `{checksum}`");
        }
        // Check 456. A mismatch leaves 41 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_speechsession_queued();
        if (checksum != 12346) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechsession_queued` checksum `12346`, library returned `{checksum}`");
        }
        // Check 457. Exact equality with 43664 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_speechsession_unsegmented_samples();
        if (checksum != 43664) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechsession_unsegmented_samples` checksum `43664`, library returned `{checksum}`");
        }
        // Check 458 ends the method checks. A failure skips 39: all the constructors and callback
        // methods.
        checksum = uniffi_quanotro_ffi_checksum_method_speechsession_wait_idle();
        if (checksum != 31104) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechsession_wait_idle` checksum `31104`, library returned `{checksum}`");
        }
        // Check 459 opens six constructor checks, named with `constructor_` instead of `method_`.
        // They come after every method check rather than beside their own objects' methods, and
        // are reached after 458 matches.
        checksum = uniffi_quanotro_ffi_checksum_constructor_embedmodelffi_new();
        if (checksum != 15905) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_constructor_embedmodelffi_new` checksum `15905`, library returned `{checksum}`");
        }
        // Check 460. 63429 is also expected for `memostapp_move_documents`; the shared value has
        // no bearing, since each check reads only its own call.
        checksum = uniffi_quanotro_ffi_checksum_constructor_memostapp_for_vault();
        if (checksum != 63429) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_constructor_memostapp_for_vault` checksum `63429`, library returned `{checksum}`");
        }
        // Check 461. `memostapp_new` is separate from `memostapp_for_vault` above, and a mismatch
        // here leaves 36 unverified.
        checksum = uniffi_quanotro_ffi_checksum_constructor_memostapp_new();
        if (checksum != 7483) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_constructor_memostapp_new` checksum `7483`, library returned `{checksum}`");
        }
        // Check 462, reached after 461 matches.
        checksum = uniffi_quanotro_ffi_checksum_constructor_memostvaults_new();
        if (checksum != 11101) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_constructor_memostvaults_new` checksum `11101`, library returned `{checksum}`");
        }
        // Check 463. Failing here skips 34.
        checksum = uniffi_quanotro_ffi_checksum_constructor_speechmodels_new();
        if (checksum != 46184) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_constructor_speechmodels_new` checksum `46184`, library returned `{checksum}`");
        }
        // Check 464 ends the constructors. Only 64280 passes.
        checksum = uniffi_quanotro_ffi_checksum_constructor_speechsession_start();
        if (checksum != 64280) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_constructor_speechsession_start` checksum `64280`, library returned `{checksum}`");
        }
        // Check 465 opens the callback-interface methods, 33 checks in seven groups ending with
        // `synclistener`. In most of these groups the names within the group are not in
        // alphabetical order, unlike the method groups above, so a name must be found by searching
        // rather than by position.
        checksum = uniffi_quanotro_ffi_checksum_method_coeditlistener_on_updates();
        if (checksum != 19785) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_coeditlistener_on_updates` checksum `19785`, library returned `{checksum}`");
        }
        // Check 466. A mismatch leaves 31 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_coeditlistener_on_awareness();
        if (checksum != 1026) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_coeditlistener_on_awareness` checksum `1026`, library returned `{checksum}`");
        }
        // Check 467, reached after 466 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_coeditlistener_on_sync_diff();
        if (checksum != 28751) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_coeditlistener_on_sync_diff` checksum `28751`, library returned `{checksum}`");
        }
        // Check 468. Failing here skips 29.
        checksum = uniffi_quanotro_ffi_checksum_method_coeditlistener_on_role();
        if (checksum != 54078) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_coeditlistener_on_role` checksum `54078`, library returned `{checksum}`");
        }
        // Check 469. Any value other than 30738 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_coeditlistener_on_apply();
        if (checksum != 30738) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_coeditlistener_on_apply` checksum `30738`, library returned `{checksum}`");
        }
        // Check 470. A mismatch leaves 27 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_coeditlistener_on_rebind();
        if (checksum != 10329) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_coeditlistener_on_rebind` checksum `10329`, library returned `{checksum}`");
        }
        // Check 471, reached after 470 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_coeditlistener_on_participants();
        if (checksum != 38975) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_coeditlistener_on_participants` checksum `38975`, library returned `{checksum}`");
        }
        // Check 472. A failure skips 25.
        checksum = uniffi_quanotro_ffi_checksum_method_coeditlistener_on_save_now();
        if (checksum != 5907) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_coeditlistener_on_save_now` checksum `5907`, library returned `{checksum}`");
        }
        // Check 473 ends the nine `coeditlistener` checks. An exact match to 41449 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_coeditlistener_on_closed_classic();
        if (checksum != 41449) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_coeditlistener_on_closed_classic` checksum `41449`, library returned `{checksum}`");
        }
        // Check 474 opens the three `credentialstore` checks. A mismatch leaves 23 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_credentialstore_get();
        if (checksum != 16066) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_credentialstore_get` checksum `16066`, library returned `{checksum}`");
        }
        // Check 475, reached after 474 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_credentialstore_set();
        if (checksum != 21136) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_credentialstore_set` checksum `21136`, library returned `{checksum}`");
        }
        // Check 476. Failing here skips 21.
        checksum = uniffi_quanotro_ffi_checksum_method_credentialstore_delete();
        if (checksum != 13854) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_credentialstore_delete` checksum `13854`, library returned `{checksum}`");
        }
        // Check 477 opens the four `discoveryprovider` checks. Only 6812 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_discoveryprovider_advertise();
        if (checksum != 6812) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_discoveryprovider_advertise` checksum `6812`, library returned `{checksum}`");
        }
        // Check 478. 16738 is shared with `memostapp_reorder_folders` without any effect, and a
        // mismatch here leaves 19 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_discoveryprovider_peers();
        if (checksum != 16738) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_discoveryprovider_peers` checksum `16738`, library returned `{checksum}`");
        }
        // Check 479, reached after 478 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_discoveryprovider_stop();
        if (checksum != 53590) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_discoveryprovider_stop` checksum `53590`, library returned `{checksum}`");
        }
        // Check 480. A failure skips 17.
        checksum = uniffi_quanotro_ffi_checksum_method_discoveryprovider_health();
        if (checksum != 18558) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_discoveryprovider_health` checksum `18558`, library returned `{checksum}`");
        }
        // Check 481 opens the three `mcplistener` checks. 42056 is shared with
        // `memostapp_restore_document`, which does not matter here, and a mismatch leaves 16
        // unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_mcplistener_vault_changed();
        if (checksum != 42056) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_mcplistener_vault_changed` checksum `42056`, library returned `{checksum}`");
        }
        // Check 482. Any value other than 56212 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_mcplistener_approval_requested();
        if (checksum != 56212) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_mcplistener_approval_requested` checksum `56212`, library returned `{checksum}`");
        }
        // Check 483. Failing here skips 14.
        checksum = uniffi_quanotro_ffi_checksum_method_mcplistener_daily_note_title();
        if (checksum != 8646) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_mcplistener_daily_note_title` checksum `8646`, library returned `{checksum}`");
        }
        // Check 484 opens the four `platformtextprovider` checks, the one callback group listed in
        // name order, and is reached after 483 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_platformtextprovider_engine();
        if (checksum != 33203) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_platformtextprovider_engine` checksum `33203`, library returned `{checksum}`");
        }
        // Check 485. A mismatch leaves 12 untested.
        checksum = uniffi_quanotro_ffi_checksum_method_platformtextprovider_handles_pdf();
        if (checksum != 12010) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_platformtextprovider_handles_pdf` checksum `12010`, library returned `{checksum}`");
        }
        // Check 486. Exact equality with 24847 is required.
        checksum = uniffi_quanotro_ffi_checksum_method_platformtextprovider_ocr_image();
        if (checksum != 24847) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_platformtextprovider_ocr_image` checksum `24847`, library returned `{checksum}`");
        }
        // Check 487. A failure skips 10.
        checksum = uniffi_quanotro_ffi_checksum_method_platformtextprovider_pdf_text();
        if (checksum != 33445) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_platformtextprovider_pdf_text` checksum `33445`, library returned `{checksum}`");
        }
        // Check 488 opens the six `speechlistener` checks. Only 9357 passes.
        checksum = uniffi_quanotro_ffi_checksum_method_speechlistener_on_state();
        if (checksum != 9357) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechlistener_on_state` checksum `9357`, library returned `{checksum}`");
        }
        // Check 489. A mismatch leaves 8 unverified.
        checksum = uniffi_quanotro_ffi_checksum_method_speechlistener_on_sentence();
        if (checksum != 33877) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechlistener_on_sentence` checksum `33877`, library returned `{checksum}`");
        }
        // Check 490, reached after 489 matches.
        checksum = uniffi_quanotro_ffi_checksum_method_speechlistener_on_speakers();
        if (checksum != 17615) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechlistener_on_speakers` checksum `17615`, library returned `{checksum}`");
        }
        // Check 491. Failing here skips 6.
        checksum = uniffi_quanotro_ffi_checksum_method_speechlistener_on_pending();
        if (checksum != 18663) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechlistener_on_pending` checksum `18663`, library returned `{checksum}`");
        }
        // Check 492. Any value other than 53606 throws.
        checksum = uniffi_quanotro_ffi_checksum_method_speechlistener_on_error();
        if (checksum != 53606) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechlistener_on_error` checksum `53606`, library returned `{checksum}`");
        }
        // Check 493. A mismatch leaves 4 untested: the whole `synclistener` group.
        checksum = uniffi_quanotro_ffi_checksum_method_speechlistener_on_finished();
        if (checksum != 64769) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_speechlistener_on_finished` checksum `64769`, library returned `{checksum}`");
        }
        // Check 494 opens the last group, `synclistener`. Its `vault_changed` expects 48573,
        // unlike the `mcplistener` entry with the same ending at 42056.
        checksum = uniffi_quanotro_ffi_checksum_method_synclistener_vault_changed();
        if (checksum != 48573) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_synclistener_vault_changed` checksum `48573`, library returned `{checksum}`");
        }
        // Check 495. A failure skips 2.
        checksum = uniffi_quanotro_ffi_checksum_method_synclistener_status();
        if (checksum != 7477) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_synclistener_status` checksum `7477`, library returned `{checksum}`");
        }
        // Check 496, reached after 495 matches, with one check left.
        checksum = uniffi_quanotro_ffi_checksum_method_synclistener_join_requested();
        if (checksum != 50627) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_synclistener_join_requested` checksum `50627`, library returned `{checksum}`");
        }
        // Check 497 is the last. If it matches, the method returns normally with every entry
        // confirmed.
        checksum = uniffi_quanotro_ffi_checksum_method_synclistener_presence_changed();
        if (checksum != 48806) {
            throw new UniffiContractChecksumException($"uniffi.quanotro_ffi: uniffi bindings expected function `uniffi_quanotro_ffi_checksum_method_synclistener_presence_changed` checksum `48806`, library returned `{checksum}`");
        }
    }
}

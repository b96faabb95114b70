/*
 * Holds static helpers for a list of strings, plus four lookup functions that turn an input string
 * into another string, using entries fetched from StringTable by number. JoinStrings and
 * RemoveLastItem work on a List<string> owned by the caller: the first reads it and returns one
 * concatenated string, and the second shortens it in place. The four MapKeyToValue methods test
 * the same 63 table keys in the same order. They differ only in what some of those keys map to,
 * return on the first match, and fall back to an empty string. No state is kept between calls, so
 * the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace App.Text
{
    /// <summary>
    /// Has no fields and only static methods, so every result depends only on the arguments and on
    /// what StringTable returns.
    /// </summary>
    class StringListUtils
    {
        /// <summary>
        /// Concatenates the items in list order with no separator. For example, ["ab", "c", "d"]
        /// gives "abc" + "d" = "abcd", and an empty list gives string.Empty. A null list throws
        /// when the foreach starts, because nothing here checks for it.
        /// </summary>
        public static string JoinStrings(List<string> list)
        {
            // Starting from string.Empty rather than null means an empty list still returns a
            // non-null string.
            string joined = string.Empty;
            // Each pass builds a new string from the running result and the next item, so total
            // copying grows with the square of the combined length for long lists.
            foreach (string s in list)
            {
                // A null item adds nothing, because C# string concatenation treats a null operand
                // as empty, so ["a", null, "b"] gives "ab".
                joined += s;
            }
            // The list itself is left untouched; only the new string comes back.
            return joined;
        }

        /// <summary>
        /// Removes the final element of the caller's list in place and returns nothing. For
        /// example, ["a", "b", "c"] becomes ["a", "b"]. An empty list is left as it is, and any
        /// exception is written to the console instead of reaching the caller.
        /// </summary>
        public static void RemoveLastItem(List<string> list)
        {
            // Because the catch covers the whole body, a null list gives a NullReferenceException
            // that ends up as console output. The caller gets no signal and cannot tell whether
            // anything was removed.
            try
            {
                // This guard makes the empty case a silent no-op; without it, RemoveAt(-1) would
                // throw ArgumentOutOfRangeException and land in the catch below.
                if (list.Count > 0)
                {
                    // Count - 1 is the last valid index. With Count 3 it is index 2, so the list
                    // shrinks to 2 items and the earlier elements keep their positions.
                    list.RemoveAt(list.Count - 1);
                }
            }
            catch (Exception ex)
            {
                // The message is the table entry numbered 3019 followed by the full exception
                // text, including its stack trace. After printing, the method returns normally.
                Console.WriteLine(StringTable.GetString(3019) + ex.ToString());
            }
        }

        /// <summary>
        /// Compares the input with each key entry in turn using string ==, which is ordinal and
        /// case-sensitive, and returns the paired entry for the first key that matches. If no key
        /// matches, it returns string.Empty, so callers cannot tell a miss from a key whose mapped
        /// entry is itself empty. Each test calls GetString again, so a miss costs 63 lookups. A
        /// null input matches only a key entry that is itself null.
        /// </summary>
        public static string MapKeyToValueA(string input)
        {
            // Keys 3177 through 3336 (ten in all, each 18 apart) form the first group. All four
            // methods map this group the same way.
            if (input == StringTable.GetString(3177)) return StringTable.GetString(465);
            if (input == StringTable.GetString(3192)) return StringTable.GetString(3207);
            if (input == StringTable.GetString(3210)) return StringTable.GetString(3225);
            if (input == StringTable.GetString(3228)) return StringTable.GetString(3243);
            if (input == StringTable.GetString(3246)) return StringTable.GetString(3261);
            if (input == StringTable.GetString(3264)) return StringTable.GetString(3279);
            if (input == StringTable.GetString(3282)) return StringTable.GetString(3297);
            if (input == StringTable.GetString(3300)) return StringTable.GetString(3315);
            if (input == StringTable.GetString(3318)) return StringTable.GetString(3333);
            if (input == StringTable.GetString(3336)) return StringTable.GetString(3351);
            // The second group of ten keys (3354 to 3399) reuses exactly the outputs of the first
            // group, in the same order. For example, key 3354 gives entry 465, just as key 3177
            // does, so two different inputs give the same result. MapKeyToValueC does the same,
            // while B and D map this group to their own entries.
            if (input == StringTable.GetString(3354)) return StringTable.GetString(465);
            if (input == StringTable.GetString(3359)) return StringTable.GetString(3207);
            if (input == StringTable.GetString(3364)) return StringTable.GetString(3225);
            if (input == StringTable.GetString(3369)) return StringTable.GetString(3243);
            if (input == StringTable.GetString(3374)) return StringTable.GetString(3261);
            if (input == StringTable.GetString(3379)) return StringTable.GetString(3279);
            if (input == StringTable.GetString(3384)) return StringTable.GetString(3297);
            if (input == StringTable.GetString(3389)) return StringTable.GetString(3315);
            if (input == StringTable.GetString(3394)) return StringTable.GetString(3333);
            if (input == StringTable.GetString(3399)) return StringTable.GetString(3351);
            // In the third group, keys 3404 to 3551 each map to a separate entry, which is usually
            // the key's number plus 3 (3404 to 3407, 3410 to 3413). MapKeyToValueD uses the same
            // pairs, while B and C return each of these keys' own entry instead.
            if (input == StringTable.GetString(3404)) return StringTable.GetString(3407);
            if (input == StringTable.GetString(3410)) return StringTable.GetString(3413);
            if (input == StringTable.GetString(3416)) return StringTable.GetString(3419);
            if (input == StringTable.GetString(3422)) return StringTable.GetString(3425);
            if (input == StringTable.GetString(3428)) return StringTable.GetString(3431);
            if (input == StringTable.GetString(3434)) return StringTable.GetString(3437);
            if (input == StringTable.GetString(3440)) return StringTable.GetString(3443);
            if (input == StringTable.GetString(3446)) return StringTable.GetString(3449);
            if (input == StringTable.GetString(3452)) return StringTable.GetString(3455);
            if (input == StringTable.GetString(3458)) return StringTable.GetString(3461);
            if (input == StringTable.GetString(3464)) return StringTable.GetString(3467);
            if (input == StringTable.GetString(3470)) return StringTable.GetString(3473);
            if (input == StringTable.GetString(3476)) return StringTable.GetString(3479);
            if (input == StringTable.GetString(3482)) return StringTable.GetString(3485);
            if (input == StringTable.GetString(3488)) return StringTable.GetString(3491);
            if (input == StringTable.GetString(3494)) return StringTable.GetString(3497);
            if (input == StringTable.GetString(3500)) return StringTable.GetString(3503);
            if (input == StringTable.GetString(3506)) return StringTable.GetString(3509);
            if (input == StringTable.GetString(3512)) return StringTable.GetString(3515);
            if (input == StringTable.GetString(3518)) return StringTable.GetString(3521);
            if (input == StringTable.GetString(3524)) return StringTable.GetString(3527);
            if (input == StringTable.GetString(3530)) return StringTable.GetString(3533);
            if (input == StringTable.GetString(3536)) return StringTable.GetString(3539);
            if (input == StringTable.GetString(3542)) return StringTable.GetString(3545);
            // Key 487 falls outside the sequence above, but it still belongs to the third group.
            // Here it maps to 3548.
            if (input == StringTable.GetString(487)) return StringTable.GetString(3548);
            if (input == StringTable.GetString(3551)) return StringTable.GetString(3554);
            // The fourth group (keys 3557 to 3736) has the same pairs in MapKeyToValueA and
            // MapKeyToValueC, and a different set in B and D. Several outputs repeat across keys,
            // such as 3733 for both 3714 and 3776.
            if (input == StringTable.GetString(3557)) return StringTable.GetString(3574);
            if (input == StringTable.GetString(3577)) return StringTable.GetString(3594);
            if (input == StringTable.GetString(3597)) return StringTable.GetString(3612);
            if (input == StringTable.GetString(3615)) return StringTable.GetString(3646);
            if (input == StringTable.GetString(3649)) return StringTable.GetString(3658);
            if (input == StringTable.GetString(3661)) return StringTable.GetString(3670);
            if (input == StringTable.GetString(3673)) return StringTable.GetString(3682);
            if (input == StringTable.GetString(3685)) return StringTable.GetString(1793);
            if (input == StringTable.GetString(3694)) return StringTable.GetString(3711);
            if (input == StringTable.GetString(3714)) return StringTable.GetString(3733);
            if (input == StringTable.GetString(3736)) return StringTable.GetString(3759);
            // The last six keys (3762 to 3835) map to the same entries in all four methods.
            if (input == StringTable.GetString(3762)) return StringTable.GetString(3773);
            if (input == StringTable.GetString(3776)) return StringTable.GetString(3733);
            if (input == StringTable.GetString(3791)) return StringTable.GetString(3798);
            if (input == StringTable.GetString(3801)) return StringTable.GetString(3594);
            if (input == StringTable.GetString(3818)) return StringTable.GetString(2263);
            if (input == StringTable.GetString(3835)) return StringTable.GetString(3759);
            // Reached only when none of the 63 key entries equals the input.
            return string.Empty;
        }
        /// <summary>
        /// Uses the same key order and first-match rule as MapKeyToValueA. It differs in three
        /// ways: the second group has its own outputs, the third group maps each key to itself, and
        /// the fourth group uses the set shared with MapKeyToValueD.
        /// </summary>
        public static string MapKeyToValueB(string input)
        {
            // These first ten pairs are identical to those in the other three methods.
            if (input == StringTable.GetString(3177)) return StringTable.GetString(465);
            if (input == StringTable.GetString(3192)) return StringTable.GetString(3207);
            if (input == StringTable.GetString(3210)) return StringTable.GetString(3225);
            if (input == StringTable.GetString(3228)) return StringTable.GetString(3243);
            if (input == StringTable.GetString(3246)) return StringTable.GetString(3261);
            if (input == StringTable.GetString(3264)) return StringTable.GetString(3279);
            if (input == StringTable.GetString(3282)) return StringTable.GetString(3297);
            if (input == StringTable.GetString(3300)) return StringTable.GetString(3315);
            if (input == StringTable.GetString(3318)) return StringTable.GetString(3333);
            if (input == StringTable.GetString(3336)) return StringTable.GetString(3351);
            // Unlike A and C, keys 3354 to 3399 get their own entries here (3848, 3851 and so on)
            // instead of repeating the first group's outputs. Key 3394 maps to 2263, which key
            // 3818 also returns.
            if (input == StringTable.GetString(3354)) return StringTable.GetString(3848);
            if (input == StringTable.GetString(3359)) return StringTable.GetString(3851);
            if (input == StringTable.GetString(3364)) return StringTable.GetString(3854);
            if (input == StringTable.GetString(3369)) return StringTable.GetString(3857);
            if (input == StringTable.GetString(3374)) return StringTable.GetString(3860);
            if (input == StringTable.GetString(3379)) return StringTable.GetString(3863);
            if (input == StringTable.GetString(3384)) return StringTable.GetString(3866);
            if (input == StringTable.GetString(3389)) return StringTable.GetString(3869);
            if (input == StringTable.GetString(3394)) return StringTable.GetString(2263);
            if (input == StringTable.GetString(3399)) return StringTable.GetString(3872);
            // From here through key 3551, the method returns the very entry it matched, so the
            // input comes back unchanged. For example, key 3404 gives entry 3404. MapKeyToValueC
            // behaves the same way for this group.
            if (input == StringTable.GetString(3404)) return StringTable.GetString(3404);
            if (input == StringTable.GetString(3410)) return StringTable.GetString(3410);
            if (input == StringTable.GetString(3416)) return StringTable.GetString(3416);
            if (input == StringTable.GetString(3422)) return StringTable.GetString(3422);
            if (input == StringTable.GetString(3428)) return StringTable.GetString(3428);
            if (input == StringTable.GetString(3434)) return StringTable.GetString(3434);
            if (input == StringTable.GetString(3440)) return StringTable.GetString(3440);
            if (input == StringTable.GetString(3446)) return StringTable.GetString(3446);
            if (input == StringTable.GetString(3452)) return StringTable.GetString(3452);
            if (input == StringTable.GetString(3458)) return StringTable.GetString(3458);
            if (input == StringTable.GetString(3464)) return StringTable.GetString(3464);
            if (input == StringTable.GetString(3470)) return StringTable.GetString(3470);
            if (input == StringTable.GetString(3476)) return StringTable.GetString(3476);
            if (input == StringTable.GetString(3482)) return StringTable.GetString(3482);
            if (input == StringTable.GetString(3488)) return StringTable.GetString(3488);
            if (input == StringTable.GetString(3494)) return StringTable.GetString(3494);
            if (input == StringTable.GetString(3500)) return StringTable.GetString(3500);
            if (input == StringTable.GetString(3506)) return StringTable.GetString(3506);
            if (input == StringTable.GetString(3512)) return StringTable.GetString(3512);
            if (input == StringTable.GetString(3518)) return StringTable.GetString(3518);
            if (input == StringTable.GetString(3524)) return StringTable.GetString(3524);
            if (input == StringTable.GetString(3530)) return StringTable.GetString(3530);
            if (input == StringTable.GetString(3536)) return StringTable.GetString(3536);
            if (input == StringTable.GetString(3542)) return StringTable.GetString(3542);
            if (input == StringTable.GetString(487)) return StringTable.GetString(487);
            if (input == StringTable.GetString(3551)) return StringTable.GetString(3551);
            // This fourth-group set (3875, 3878, 3798 and so on) is shared with MapKeyToValueD.
            // Key 3597 gives 3798 here, the same entry that key 3791 gives.
            if (input == StringTable.GetString(3557)) return StringTable.GetString(3875);
            if (input == StringTable.GetString(3577)) return StringTable.GetString(3878);
            if (input == StringTable.GetString(3597)) return StringTable.GetString(3798);
            if (input == StringTable.GetString(3615)) return StringTable.GetString(2543);
            if (input == StringTable.GetString(3649)) return StringTable.GetString(2546);
            if (input == StringTable.GetString(3661)) return StringTable.GetString(3881);
            if (input == StringTable.GetString(3673)) return StringTable.GetString(3884);
            if (input == StringTable.GetString(3685)) return StringTable.GetString(3887);
            if (input == StringTable.GetString(3694)) return StringTable.GetString(3890);
            if (input == StringTable.GetString(3714)) return StringTable.GetString(3893);
            if (input == StringTable.GetString(3736)) return StringTable.GetString(2266);
            if (input == StringTable.GetString(3762)) return StringTable.GetString(3773);
            if (input == StringTable.GetString(3776)) return StringTable.GetString(3733);
            if (input == StringTable.GetString(3791)) return StringTable.GetString(3798);
            if (input == StringTable.GetString(3801)) return StringTable.GetString(3594);
            if (input == StringTable.GetString(3818)) return StringTable.GetString(2263);
            if (input == StringTable.GetString(3835)) return StringTable.GetString(3759);
            // An unmatched input gives string.Empty, just as in the other three methods.
            return string.Empty;
        }
        /// <summary>
        /// Combines the second and fourth groups of MapKeyToValueA with the identity behaviour of
        /// MapKeyToValueB's third group. In other words, it is A with keys 3404 to 3551 returned
        /// unchanged.
        /// </summary>
        public static string MapKeyToValueC(string input)
        {
            // The first group is the same as in every other lookup.
            if (input == StringTable.GetString(3177)) return StringTable.GetString(465);
            if (input == StringTable.GetString(3192)) return StringTable.GetString(3207);
            if (input == StringTable.GetString(3210)) return StringTable.GetString(3225);
            if (input == StringTable.GetString(3228)) return StringTable.GetString(3243);
            if (input == StringTable.GetString(3246)) return StringTable.GetString(3261);
            if (input == StringTable.GetString(3264)) return StringTable.GetString(3279);
            if (input == StringTable.GetString(3282)) return StringTable.GetString(3297);
            if (input == StringTable.GetString(3300)) return StringTable.GetString(3315);
            if (input == StringTable.GetString(3318)) return StringTable.GetString(3333);
            if (input == StringTable.GetString(3336)) return StringTable.GetString(3351);
            // As in A, the second group repeats the first group's outputs, so key 3354 again gives
            // entry 465.
            if (input == StringTable.GetString(3354)) return StringTable.GetString(465);
            if (input == StringTable.GetString(3359)) return StringTable.GetString(3207);
            if (input == StringTable.GetString(3364)) return StringTable.GetString(3225);
            if (input == StringTable.GetString(3369)) return StringTable.GetString(3243);
            if (input == StringTable.GetString(3374)) return StringTable.GetString(3261);
            if (input == StringTable.GetString(3379)) return StringTable.GetString(3279);
            if (input == StringTable.GetString(3384)) return StringTable.GetString(3297);
            if (input == StringTable.GetString(3389)) return StringTable.GetString(3315);
            if (input == StringTable.GetString(3394)) return StringTable.GetString(3333);
            if (input == StringTable.GetString(3399)) return StringTable.GetString(3351);
            // Each third-group key returns its own entry, as in B. For example, input equal to
            // entry 3410 comes back as entry 3410.
            if (input == StringTable.GetString(3404)) return StringTable.GetString(3404);
            if (input == StringTable.GetString(3410)) return StringTable.GetString(3410);
            if (input == StringTable.GetString(3416)) return StringTable.GetString(3416);
            if (input == StringTable.GetString(3422)) return StringTable.GetString(3422);
            if (input == StringTable.GetString(3428)) return StringTable.GetString(3428);
            if (input == StringTable.GetString(3434)) return StringTable.GetString(3434);
            if (input == StringTable.GetString(3440)) return StringTable.GetString(3440);
            if (input == StringTable.GetString(3446)) return StringTable.GetString(3446);
            if (input == StringTable.GetString(3452)) return StringTable.GetString(3452);
            if (input == StringTable.GetString(3458)) return StringTable.GetString(3458);
            if (input == StringTable.GetString(3464)) return StringTable.GetString(3464);
            if (input == StringTable.GetString(3470)) return StringTable.GetString(3470);
            if (input == StringTable.GetString(3476)) return StringTable.GetString(3476);
            if (input == StringTable.GetString(3482)) return StringTable.GetString(3482);
            if (input == StringTable.GetString(3488)) return StringTable.GetString(3488);
            if (input == StringTable.GetString(3494)) return StringTable.GetString(3494);
            if (input == StringTable.GetString(3500)) return StringTable.GetString(3500);
            if (input == StringTable.GetString(3506)) return StringTable.GetString(3506);
            if (input == StringTable.GetString(3512)) return StringTable.GetString(3512);
            if (input == StringTable.GetString(3518)) return StringTable.GetString(3518);
            if (input == StringTable.GetString(3524)) return StringTable.GetString(3524);
            if (input == StringTable.GetString(3530)) return StringTable.GetString(3530);
            if (input == StringTable.GetString(3536)) return StringTable.GetString(3536);
            if (input == StringTable.GetString(3542)) return StringTable.GetString(3542);
            if (input == StringTable.GetString(487)) return StringTable.GetString(487);
            if (input == StringTable.GetString(3551)) return StringTable.GetString(3551);
            // From this key on, every pair is the same as in MapKeyToValueA, starting with 3557 to
            // 3574.
            if (input == StringTable.GetString(3557)) return StringTable.GetString(3574);
            if (input == StringTable.GetString(3577)) return StringTable.GetString(3594);
            if (input == StringTable.GetString(3597)) return StringTable.GetString(3612);
            if (input == StringTable.GetString(3615)) return StringTable.GetString(3646);
            if (input == StringTable.GetString(3649)) return StringTable.GetString(3658);
            if (input == StringTable.GetString(3661)) return StringTable.GetString(3670);
            if (input == StringTable.GetString(3673)) return StringTable.GetString(3682);
            if (input == StringTable.GetString(3685)) return StringTable.GetString(1793);
            if (input == StringTable.GetString(3694)) return StringTable.GetString(3711);
            if (input == StringTable.GetString(3714)) return StringTable.GetString(3733);
            if (input == StringTable.GetString(3736)) return StringTable.GetString(3759);
            if (input == StringTable.GetString(3762)) return StringTable.GetString(3773);
            if (input == StringTable.GetString(3776)) return StringTable.GetString(3733);
            if (input == StringTable.GetString(3791)) return StringTable.GetString(3798);
            if (input == StringTable.GetString(3801)) return StringTable.GetString(3594);
            if (input == StringTable.GetString(3818)) return StringTable.GetString(2263);
            if (input == StringTable.GetString(3835)) return StringTable.GetString(3759);
            // The miss case is string.Empty, as in the other three methods.
            return string.Empty;
        }
        /// <summary>
        /// Combines the second and fourth groups of MapKeyToValueB with the mapped third group of
        /// MapKeyToValueA. It is the only variant that never returns a third-group key unchanged
        /// and also uses the separate second-group outputs.
        /// </summary>
        public static string MapKeyToValueD(string input)
        {
            // The first ten pairs are shared with every other method.
            if (input == StringTable.GetString(3177)) return StringTable.GetString(465);
            if (input == StringTable.GetString(3192)) return StringTable.GetString(3207);
            if (input == StringTable.GetString(3210)) return StringTable.GetString(3225);
            if (input == StringTable.GetString(3228)) return StringTable.GetString(3243);
            if (input == StringTable.GetString(3246)) return StringTable.GetString(3261);
            if (input == StringTable.GetString(3264)) return StringTable.GetString(3279);
            if (input == StringTable.GetString(3282)) return StringTable.GetString(3297);
            if (input == StringTable.GetString(3300)) return StringTable.GetString(3315);
            if (input == StringTable.GetString(3318)) return StringTable.GetString(3333);
            if (input == StringTable.GetString(3336)) return StringTable.GetString(3351);
            // The second group matches B: key 3354 gives 3848, key 3399 gives 3872, and key 3394
            // gives 2263.
            if (input == StringTable.GetString(3354)) return StringTable.GetString(3848);
            if (input == StringTable.GetString(3359)) return StringTable.GetString(3851);
            if (input == StringTable.GetString(3364)) return StringTable.GetString(3854);
            if (input == StringTable.GetString(3369)) return StringTable.GetString(3857);
            if (input == StringTable.GetString(3374)) return StringTable.GetString(3860);
            if (input == StringTable.GetString(3379)) return StringTable.GetString(3863);
            if (input == StringTable.GetString(3384)) return StringTable.GetString(3866);
            if (input == StringTable.GetString(3389)) return StringTable.GetString(3869);
            if (input == StringTable.GetString(3394)) return StringTable.GetString(2263);
            if (input == StringTable.GetString(3399)) return StringTable.GetString(3872);
            // The third group matches A, with each key moved to its own entry (3404 to 3407,
            // through 487 to 3548 and 3551 to 3554).
            if (input == StringTable.GetString(3404)) return StringTable.GetString(3407);
            if (input == StringTable.GetString(3410)) return StringTable.GetString(3413);
            if (input == StringTable.GetString(3416)) return StringTable.GetString(3419);
            if (input == StringTable.GetString(3422)) return StringTable.GetString(3425);
            if (input == StringTable.GetString(3428)) return StringTable.GetString(3431);
            if (input == StringTable.GetString(3434)) return StringTable.GetString(3437);
            if (input == StringTable.GetString(3440)) return StringTable.GetString(3443);
            if (input == StringTable.GetString(3446)) return StringTable.GetString(3449);
            if (input == StringTable.GetString(3452)) return StringTable.GetString(3455);
            if (input == StringTable.GetString(3458)) return StringTable.GetString(3461);
            if (input == StringTable.GetString(3464)) return StringTable.GetString(3467);
            if (input == StringTable.GetString(3470)) return StringTable.GetString(3473);
            if (input == StringTable.GetString(3476)) return StringTable.GetString(3479);
            if (input == StringTable.GetString(3482)) return StringTable.GetString(3485);
            if (input == StringTable.GetString(3488)) return StringTable.GetString(3491);
            if (input == StringTable.GetString(3494)) return StringTable.GetString(3497);
            if (input == StringTable.GetString(3500)) return StringTable.GetString(3503);
            if (input == StringTable.GetString(3506)) return StringTable.GetString(3509);
            if (input == StringTable.GetString(3512)) return StringTable.GetString(3515);
            if (input == StringTable.GetString(3518)) return StringTable.GetString(3521);
            if (input == StringTable.GetString(3524)) return StringTable.GetString(3527);
            if (input == StringTable.GetString(3530)) return StringTable.GetString(3533);
            if (input == StringTable.GetString(3536)) return StringTable.GetString(3539);
            if (input == StringTable.GetString(3542)) return StringTable.GetString(3545);
            if (input == StringTable.GetString(487)) return StringTable.GetString(3548);
            if (input == StringTable.GetString(3551)) return StringTable.GetString(3554);
            // The fourth group matches B, starting with 3557 to 3875. The final six keys below are
            // common to all four methods.
            if (input == StringTable.GetString(3557)) return StringTable.GetString(3875);
            if (input == StringTable.GetString(3577)) return StringTable.GetString(3878);
            if (input == StringTable.GetString(3597)) return StringTable.GetString(3798);
            if (input == StringTable.GetString(3615)) return StringTable.GetString(2543);
            if (input == StringTable.GetString(3649)) return StringTable.GetString(2546);
            if (input == StringTable.GetString(3661)) return StringTable.GetString(3881);
            if (input == StringTable.GetString(3673)) return StringTable.GetString(3884);
            if (input == StringTable.GetString(3685)) return StringTable.GetString(3887);
            if (input == StringTable.GetString(3694)) return StringTable.GetString(3890);
            if (input == StringTable.GetString(3714)) return StringTable.GetString(3893);
            if (input == StringTable.GetString(3736)) return StringTable.GetString(2266);
            if (input == StringTable.GetString(3762)) return StringTable.GetString(3773);
            if (input == StringTable.GetString(3776)) return StringTable.GetString(3733);
            if (input == StringTable.GetString(3791)) return StringTable.GetString(3798);
            if (input == StringTable.GetString(3801)) return StringTable.GetString(3594);
            if (input == StringTable.GetString(3818)) return StringTable.GetString(2263);
            if (input == StringTable.GetString(3835)) return StringTable.GetString(3759);
            // Reached only after all 63 comparisons fail.
            return string.Empty;
        }
    }
}

/*
 * Holds one record as a flat set of mutable auto-properties: text, author and activity details,
 * time values, and vote and reply counts, with no methods, checks or computed values. Nested
 * groupings appear only as underscore-joined name segments, so every value sits at the top level
 * and is reached by its full name, for example meta_author_image_url. Forty single-value
 * properties come first. After them come 144 repeated blocks, step0 through step143, each holding
 * the same four nullable counts in the same order, for 616 properties in all. Whichever code
 * creates an instance decides which properties are filled, and anything left alone keeps its
 * type's default.
 */
using System;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using OpenQA.Selenium.Interactions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;

namespace YahooNews
{
    /// <summary>
    /// As a class, message is passed by reference, so two variables can share one instance and a
    /// change made through either is seen through both. It declares no constructor, so the implicit
    /// parameterless one leaves every string and Nullable&lt;int&gt; property null and every long,
    /// Int32 and Int64 property 0. It is not partial and declares no Equals, GetHashCode or == of
    /// its own. Two instances holding identical values therefore still compare unequal, and a
    /// HashSet or Dictionary treats them as distinct keys.
    /// </summary>
    public class message
    {
        /// <summary>
        /// contextId and messageId are plain strings with no format, emptiness or uniqueness check,
        /// so null, "" and a value repeated across instances are all accepted. Code that keys
        /// instances by either id has to handle those cases itself. A Dictionary&lt;string, T&gt;
        /// with its default comparer also matches these keys case-sensitively.
        /// </summary>
        public string contextId { get; set; }
        public string messageId { get; set; }
        public string @namespace { get; set; }
        /// <summary>
        /// Properties starting meta_ present one group with nested parts such as author,
        /// contextInfo and locale, but only through their names. The underscore is just a character
        /// in each name, so nothing ties the group together, and setting one member implies nothing
        /// about the others.
        /// </summary>
        public string meta_type { get; set; }
        /// <summary>
        /// A partly filled author is a valid state: meta_author_guid can stay null while
        /// meta_author_nickname or the image fields are set, or the other way round. Readers should
        /// therefore test each author property for null on its own rather than infer its state from
        /// a neighbour.
        /// </summary>
        public string meta_author_guid { get; set; }
        /// <summary>
        /// userType and userCategory are free strings, and C# string == is ordinal and
        /// case-sensitive. "Admin" and "admin" therefore do not match unless a comparison passes
        /// something like StringComparison.OrdinalIgnoreCase.
        /// </summary>
        public string meta_author_userType { get; set; }
        public string meta_author_nickname { get; set; }
        public string meta_author_image_url { get; set; }
        /// <summary>
        /// Height and width are Nullable&lt;int&gt;, so an unknown size stays null instead of
        /// turning into 0. Callers that need a number test HasValue or call GetValueOrDefault(),
        /// which gives 0 for null, and each property holds at most 2,147,483,647.
        /// </summary>
        public Nullable<int> meta_author_image_height { get; set; }
        public Nullable<int> meta_author_image_width { get; set; }
        public string meta_author_userCategory { get; set; }
        /// <summary>
        /// Being nullable lets a missing count be told apart from a real 0. Reading .Value while it
        /// is null throws InvalidOperationException, so code that reads it unguarded fails on any
        /// instance where it was never set.
        /// </summary>
        public Nullable<int> meta_author_numMessages { get; set; }
        /// <summary>
        /// meta_createdAt and meta_updatedAt are non-nullable long, so an instance whose times were
        /// never assigned reports 0 for both, and a genuine 0 cannot be told apart from a missing
        /// value. No rule orders the two. Subtracting them gives the gap in whatever unit the
        /// assigning code used: 1,500 minus 1,000 gives 500, and the result is negative if
        /// updatedAt was set lower.
        /// </summary>
        public long meta_createdAt { get; set; }
        public long meta_updatedAt { get; set; }
        /// <summary>
        /// The context URL is a raw string, not a Uri, so nothing parses or validates it on
        /// assignment. A relative, malformed or empty value is stored exactly as given, and a
        /// reader can check it with Uri.TryCreate before use.
        /// </summary>
        public string meta_contextInfo_url { get; set; }
        public string meta_contextInfo_displayText { get; set; }
        /// <summary>
        /// No enum backs meta_scoreAlgo or meta_visibility. A new value needs no change here, but
        /// it also gets no compile-time check, and a misspelt literal in a comparison simply never
        /// matches.
        /// </summary>
        public string meta_scoreAlgo { get; set; }
        public string meta_visibility { get; set; }
        /// <summary>
        /// Region and language are separate strings, and nothing requires both or neither to be
        /// set, so a locale with only one half filled is possible. Joining them with + treats a
        /// null half as empty text: "x" + "_" + null gives "x_".
        /// </summary>
        public string meta_locale_region { get; set; }
        public string meta_locale_lang { get; set; }
        /// <summary>
        /// Mentions, the message entity, and the tags and userLabels below are each a single string
        /// rather than a collection. Any list or structured content must be packed into one string
        /// by whoever sets it and unpacked by whoever reads it, with the same format on both sides,
        /// because the class enforces no format at all.
        /// </summary>
        public string meta_mentions { get; set; }
        public string meta_messageEntity { get; set; }
        /// <summary>
        /// details_userText has no length limit and is not trimmed. Null means never set, while ""
        /// means set to empty text. string.IsNullOrEmpty treats the two the same when a reader does
        /// not need that difference.
        /// </summary>
        public string details_userText { get; set; }
        public string tags { get; set; }
        public string userLabels { get; set; }
        /// <summary>
        /// These four unsuffixed counts are separate from the step-numbered copies further down,
        /// and the class never copies or compares one against the other. reactionStats_upVoteCount
        /// can therefore differ from every reactionStats_upVoteCount_step value. Arithmetic on them
        /// lifts null: 12 up minus 5 down gives 7, but if either side is null the result is null
        /// rather than a number.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount { get; set; }
        public Nullable<int> reactionStats_downVoteCount { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount { get; set; }
        public Nullable<int> reactionStats_replyCount { get; set; }
        /// <summary>
        /// lastActivity_activityAt follows the same non-nullable long rule as meta_createdAt and
        /// defaults to 0. The class does not require it to be at or after meta_createdAt or
        /// meta_updatedAt.
        /// </summary>
        public long lastActivity_activityAt { get; set; }
        /// <summary>
        /// This lastActivity author block repeats the meta_author names for guid, userType,
        /// nickname, image URL, height, width and category. That is seven properties against the
        /// author block's eight, with no numMessages counterpart. The two blocks are unlinked, so
        /// when both describe one person the values are duplicated and drift apart if only one
        /// block is updated.
        /// </summary>
        public string lastActivity_activityAuthor_guid { get; set; }
        public string lastActivity_activityAuthor_userType { get; set; }
        public string lastActivity_activityAuthor_nickname { get; set; }
        public string lastActivity_activityAuthor_image_url { get; set; }
        public Nullable<int> lastActivity_activityAuthor_image_height { get; set; }
        public Nullable<int> lastActivity_activityAuthor_image_width { get; set; }
        public string lastActivity_activityAuthor_userCategory { get; set; }
        /// <summary>
        /// index is a string while position is Int32, so sorting by index follows text rules: "10"
        /// comes before "9" because '1' precedes '9'. Numeric order needs int.Parse or int.TryParse
        /// first, and int.Parse throws on null or on non-digit text.
        /// </summary>
        public string index { get; set; }
        /// <summary>
        /// Int32 is the same type as int. position is not nullable, so an unset position and a
        /// stored 0 look identical.
        /// </summary>
        public Int32 position { get; set; }
        /// <summary>
        /// Int64 is the same type as the long used for meta_createdAt and lastActivity_activityAt,
        /// so these values compare and subtract with no conversion. Subtraction overflows only near
        /// the ±9.2 × 10^18 limits, and in the default unchecked context that overflow wraps
        /// silently instead of throwing.
        /// </summary>
        public Int64 timestamp { get; set; }
        /// <summary>
        /// From here to the end the class repeats one four-property block 144 times, step0 through
        /// step143, always in the order up, down, abuse, reply, giving 576 properties. Because they
        /// are separate properties and not an array, the step number lives in each name. Code has
        /// to name each property, use reflection, or build the name as text, such as
        /// "reactionStats_upVoteCount_step" + 7. A step above 143 has nowhere to go unless
        /// properties are added.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step0 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step0 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step0 { get; set; }
        public Nullable<int> reactionStats_replyCount_step0 { get; set; }
        /// <summary>
        /// Blocks follow one another four properties apart. Counting up as 0, down as 1, abuse as 2
        /// and reply as 3, the property for step k and kind j is number 4k + j + 1 within the
        /// series. Step1's up count is therefore the 5th and its reply count the 8th.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step1 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step1 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step1 { get; set; }
        public Nullable<int> reactionStats_replyCount_step1 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step2 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step2 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step2 { get; set; }
        public Nullable<int> reactionStats_replyCount_step2 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step3 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step3 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step3 { get; set; }
        public Nullable<int> reactionStats_replyCount_step3 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step4 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step4 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step4 { get; set; }
        public Nullable<int> reactionStats_replyCount_step4 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step5 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step5 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step5 { get; set; }
        public Nullable<int> reactionStats_replyCount_step5 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step6 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step6 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step6 { get; set; }
        public Nullable<int> reactionStats_replyCount_step6 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step7 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step7 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step7 { get; set; }
        public Nullable<int> reactionStats_replyCount_step7 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step8 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step8 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step8 { get; set; }
        public Nullable<int> reactionStats_replyCount_step8 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step9 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step9 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step9 { get; set; }
        public Nullable<int> reactionStats_replyCount_step9 { get; set; }
        /// <summary>
        /// From step10 the suffix has two digits, so sorting these names as text puts
        /// reactionStats_upVoteCount_step10 before reactionStats_upVoteCount_step2, because '1'
        /// precedes '2'. Type.GetProperties does not promise declaration order either. Code walking
        /// the blocks by reflection should order them by the number parsed from the text after
        /// "_step", not by name or by returned position.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step10 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step10 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step10 { get; set; }
        public Nullable<int> reactionStats_replyCount_step10 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step11 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step11 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step11 { get; set; }
        public Nullable<int> reactionStats_replyCount_step11 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step12 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step12 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step12 { get; set; }
        public Nullable<int> reactionStats_replyCount_step12 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step13 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step13 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step13 { get; set; }
        public Nullable<int> reactionStats_replyCount_step13 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step14 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step14 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step14 { get; set; }
        public Nullable<int> reactionStats_replyCount_step14 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step15 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step15 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step15 { get; set; }
        public Nullable<int> reactionStats_replyCount_step15 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step16 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step16 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step16 { get; set; }
        public Nullable<int> reactionStats_replyCount_step16 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step17 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step17 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step17 { get; set; }
        public Nullable<int> reactionStats_replyCount_step17 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step18 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step18 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step18 { get; set; }
        public Nullable<int> reactionStats_replyCount_step18 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step19 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step19 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step19 { get; set; }
        public Nullable<int> reactionStats_replyCount_step19 { get; set; }
        /// <summary>
        /// Every count here is nullable on its own, so a block may be partly filled. Summing across
        /// blocks with + makes the total null as soon as one term is null: 3 + null + 5 is null.
        /// Calling GetValueOrDefault() on each term gives 3 + 0 + 5 = 8 instead, at the cost of
        /// treating a missing count as zero.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step20 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step20 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step20 { get; set; }
        public Nullable<int> reactionStats_replyCount_step20 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step21 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step21 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step21 { get; set; }
        public Nullable<int> reactionStats_replyCount_step21 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step22 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step22 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step22 { get; set; }
        public Nullable<int> reactionStats_replyCount_step22 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step23 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step23 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step23 { get; set; }
        public Nullable<int> reactionStats_replyCount_step23 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step24 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step24 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step24 { get; set; }
        public Nullable<int> reactionStats_replyCount_step24 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step25 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step25 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step25 { get; set; }
        public Nullable<int> reactionStats_replyCount_step25 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step26 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step26 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step26 { get; set; }
        public Nullable<int> reactionStats_replyCount_step26 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step27 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step27 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step27 { get; set; }
        public Nullable<int> reactionStats_replyCount_step27 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step28 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step28 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step28 { get; set; }
        public Nullable<int> reactionStats_replyCount_step28 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step29 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step29 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step29 { get; set; }
        public Nullable<int> reactionStats_replyCount_step29 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step30 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step30 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step30 { get; set; }
        public Nullable<int> reactionStats_replyCount_step30 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step31 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step31 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step31 { get; set; }
        public Nullable<int> reactionStats_replyCount_step31 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step32 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step32 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step32 { get; set; }
        public Nullable<int> reactionStats_replyCount_step32 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step33 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step33 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step33 { get; set; }
        public Nullable<int> reactionStats_replyCount_step33 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step34 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step34 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step34 { get; set; }
        public Nullable<int> reactionStats_replyCount_step34 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step35 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step35 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step35 { get; set; }
        public Nullable<int> reactionStats_replyCount_step35 { get; set; }
        /// <summary>
        /// The up count of step36 is the 4 × 36 + 1 = 145th property of the series. Counting the
        /// forty single-value properties that come first, it is the 40 + 145 = 185th property of
        /// the class, and the same arithmetic places every block.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step36 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step36 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step36 { get; set; }
        public Nullable<int> reactionStats_replyCount_step36 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step37 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step37 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step37 { get; set; }
        public Nullable<int> reactionStats_replyCount_step37 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step38 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step38 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step38 { get; set; }
        public Nullable<int> reactionStats_replyCount_step38 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step39 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step39 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step39 { get; set; }
        public Nullable<int> reactionStats_replyCount_step39 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step40 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step40 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step40 { get; set; }
        public Nullable<int> reactionStats_replyCount_step40 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step41 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step41 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step41 { get; set; }
        public Nullable<int> reactionStats_replyCount_step41 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step42 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step42 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step42 { get; set; }
        public Nullable<int> reactionStats_replyCount_step42 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step43 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step43 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step43 { get; set; }
        public Nullable<int> reactionStats_replyCount_step43 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step44 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step44 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step44 { get; set; }
        public Nullable<int> reactionStats_replyCount_step44 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step45 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step45 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step45 { get; set; }
        public Nullable<int> reactionStats_replyCount_step45 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step46 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step46 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step46 { get; set; }
        public Nullable<int> reactionStats_replyCount_step46 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step47 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step47 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step47 { get; set; }
        public Nullable<int> reactionStats_replyCount_step47 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step48 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step48 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step48 { get; set; }
        public Nullable<int> reactionStats_replyCount_step48 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step49 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step49 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step49 { get; set; }
        public Nullable<int> reactionStats_replyCount_step49 { get; set; }
        /// <summary>
        /// Comparing counts across blocks uses lifted operators, which return false for &lt;, &gt;,
        /// &lt;= and &gt;= whenever either side is null. Take a step50 up count of null and a
        /// step51 up count of 9. Both "step51 &gt; step50" and "step51 &lt;= step50" are then
        /// false, so a test written as "not greater than" passes for a null.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step50 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step50 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step50 { get; set; }
        public Nullable<int> reactionStats_replyCount_step50 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step51 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step51 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step51 { get; set; }
        public Nullable<int> reactionStats_replyCount_step51 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step52 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step52 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step52 { get; set; }
        public Nullable<int> reactionStats_replyCount_step52 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step53 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step53 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step53 { get; set; }
        public Nullable<int> reactionStats_replyCount_step53 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step54 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step54 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step54 { get; set; }
        public Nullable<int> reactionStats_replyCount_step54 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step55 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step55 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step55 { get; set; }
        public Nullable<int> reactionStats_replyCount_step55 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step56 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step56 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step56 { get; set; }
        public Nullable<int> reactionStats_replyCount_step56 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step57 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step57 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step57 { get; set; }
        public Nullable<int> reactionStats_replyCount_step57 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step58 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step58 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step58 { get; set; }
        public Nullable<int> reactionStats_replyCount_step58 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step59 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step59 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step59 { get; set; }
        public Nullable<int> reactionStats_replyCount_step59 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step60 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step60 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step60 { get; set; }
        public Nullable<int> reactionStats_replyCount_step60 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step61 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step61 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step61 { get; set; }
        public Nullable<int> reactionStats_replyCount_step61 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step62 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step62 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step62 { get; set; }
        public Nullable<int> reactionStats_replyCount_step62 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step63 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step63 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step63 { get; set; }
        public Nullable<int> reactionStats_replyCount_step63 { get; set; }
        /// <summary>
        /// Building a name and calling typeof(message).GetProperty returns null when nothing
        /// matches. That happens for any step outside 0 to 143, such as 144, and for a name in the
        /// wrong case, since the lookup is case-sensitive by default. Calling GetValue on that null
        /// result throws NullReferenceException.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step64 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step64 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step64 { get; set; }
        public Nullable<int> reactionStats_replyCount_step64 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step65 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step65 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step65 { get; set; }
        public Nullable<int> reactionStats_replyCount_step65 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step66 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step66 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step66 { get; set; }
        public Nullable<int> reactionStats_replyCount_step66 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step67 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step67 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step67 { get; set; }
        public Nullable<int> reactionStats_replyCount_step67 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step68 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step68 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step68 { get; set; }
        public Nullable<int> reactionStats_replyCount_step68 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step69 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step69 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step69 { get; set; }
        public Nullable<int> reactionStats_replyCount_step69 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step70 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step70 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step70 { get; set; }
        public Nullable<int> reactionStats_replyCount_step70 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step71 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step71 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step71 { get; set; }
        public Nullable<int> reactionStats_replyCount_step71 { get; set; }
        /// <summary>
        /// step72 starts the second half of the series. Steps 0 to 71 are the first 72 blocks and
        /// 288 properties, and steps 72 to 143 are the remaining 72 blocks and 288 properties.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step72 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step72 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step72 { get; set; }
        public Nullable<int> reactionStats_replyCount_step72 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step73 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step73 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step73 { get; set; }
        public Nullable<int> reactionStats_replyCount_step73 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step74 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step74 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step74 { get; set; }
        public Nullable<int> reactionStats_replyCount_step74 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step75 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step75 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step75 { get; set; }
        public Nullable<int> reactionStats_replyCount_step75 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step76 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step76 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step76 { get; set; }
        public Nullable<int> reactionStats_replyCount_step76 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step77 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step77 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step77 { get; set; }
        public Nullable<int> reactionStats_replyCount_step77 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step78 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step78 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step78 { get; set; }
        public Nullable<int> reactionStats_replyCount_step78 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step79 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step79 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step79 { get; set; }
        public Nullable<int> reactionStats_replyCount_step79 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step80 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step80 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step80 { get; set; }
        public Nullable<int> reactionStats_replyCount_step80 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step81 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step81 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step81 { get; set; }
        public Nullable<int> reactionStats_replyCount_step81 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step82 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step82 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step82 { get; set; }
        public Nullable<int> reactionStats_replyCount_step82 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step83 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step83 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step83 { get; set; }
        public Nullable<int> reactionStats_replyCount_step83 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step84 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step84 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step84 { get; set; }
        public Nullable<int> reactionStats_replyCount_step84 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step85 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step85 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step85 { get; set; }
        public Nullable<int> reactionStats_replyCount_step85 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step86 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step86 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step86 { get; set; }
        public Nullable<int> reactionStats_replyCount_step86 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step87 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step87 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step87 { get; set; }
        public Nullable<int> reactionStats_replyCount_step87 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step88 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step88 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step88 { get; set; }
        public Nullable<int> reactionStats_replyCount_step88 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step89 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step89 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step89 { get; set; }
        public Nullable<int> reactionStats_replyCount_step89 { get; set; }
        /// <summary>
        /// Each Nullable&lt;int&gt; backing field takes 8 bytes: 4 for the value and the rest for
        /// the has-value flag and padding. The 576 step fields alone therefore occupy 4,608 bytes
        /// of every instance, whether they are set or left null.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step90 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step90 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step90 { get; set; }
        public Nullable<int> reactionStats_replyCount_step90 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step91 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step91 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step91 { get; set; }
        public Nullable<int> reactionStats_replyCount_step91 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step92 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step92 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step92 { get; set; }
        public Nullable<int> reactionStats_replyCount_step92 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step93 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step93 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step93 { get; set; }
        public Nullable<int> reactionStats_replyCount_step93 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step94 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step94 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step94 { get; set; }
        public Nullable<int> reactionStats_replyCount_step94 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step95 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step95 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step95 { get; set; }
        public Nullable<int> reactionStats_replyCount_step95 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step96 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step96 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step96 { get; set; }
        public Nullable<int> reactionStats_replyCount_step96 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step97 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step97 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step97 { get; set; }
        public Nullable<int> reactionStats_replyCount_step97 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step98 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step98 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step98 { get; set; }
        public Nullable<int> reactionStats_replyCount_step98 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step99 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step99 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step99 { get; set; }
        public Nullable<int> reactionStats_replyCount_step99 { get; set; }
        /// <summary>
        /// From step100 the suffix has three digits, so text ordering puts step100 between step10
        /// and step11. "step10" is a prefix of "step100", and "step100" precedes "step11" because
        /// '0' precedes '1'. The name also grows by one character, which matters to any code that
        /// slices these names at a fixed width.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step100 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step100 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step100 { get; set; }
        public Nullable<int> reactionStats_replyCount_step100 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step101 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step101 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step101 { get; set; }
        public Nullable<int> reactionStats_replyCount_step101 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step102 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step102 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step102 { get; set; }
        public Nullable<int> reactionStats_replyCount_step102 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step103 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step103 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step103 { get; set; }
        public Nullable<int> reactionStats_replyCount_step103 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step104 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step104 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step104 { get; set; }
        public Nullable<int> reactionStats_replyCount_step104 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step105 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step105 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step105 { get; set; }
        public Nullable<int> reactionStats_replyCount_step105 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step106 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step106 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step106 { get; set; }
        public Nullable<int> reactionStats_replyCount_step106 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step107 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step107 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step107 { get; set; }
        public Nullable<int> reactionStats_replyCount_step107 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step108 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step108 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step108 { get; set; }
        public Nullable<int> reactionStats_replyCount_step108 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step109 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step109 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step109 { get; set; }
        public Nullable<int> reactionStats_replyCount_step109 { get; set; }
        /// <summary>
        /// Equality on these counts is also lifted, but unlike the ordering operators it treats
        /// null as a value. Two nulls compare equal with ==, while null == 0 is false, so an abuse
        /// count left null and one set to 0 are not equal.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step110 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step110 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step110 { get; set; }
        public Nullable<int> reactionStats_replyCount_step110 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step111 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step111 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step111 { get; set; }
        public Nullable<int> reactionStats_replyCount_step111 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step112 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step112 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step112 { get; set; }
        public Nullable<int> reactionStats_replyCount_step112 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step113 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step113 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step113 { get; set; }
        public Nullable<int> reactionStats_replyCount_step113 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step114 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step114 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step114 { get; set; }
        public Nullable<int> reactionStats_replyCount_step114 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step115 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step115 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step115 { get; set; }
        public Nullable<int> reactionStats_replyCount_step115 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step116 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step116 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step116 { get; set; }
        public Nullable<int> reactionStats_replyCount_step116 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step117 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step117 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step117 { get; set; }
        public Nullable<int> reactionStats_replyCount_step117 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step118 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step118 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step118 { get; set; }
        public Nullable<int> reactionStats_replyCount_step118 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step119 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step119 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step119 { get; set; }
        public Nullable<int> reactionStats_replyCount_step119 { get; set; }
        /// <summary>
        /// Applying ++ to a null count leaves it null, so a tally started on an unset property
        /// never moves off null. On a set value, int.MaxValue plus one wraps to int.MinValue in the
        /// default unchecked context. The setters accept any int, including negatives, with no
        /// clamping.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step120 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step120 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step120 { get; set; }
        public Nullable<int> reactionStats_replyCount_step120 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step121 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step121 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step121 { get; set; }
        public Nullable<int> reactionStats_replyCount_step121 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step122 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step122 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step122 { get; set; }
        public Nullable<int> reactionStats_replyCount_step122 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step123 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step123 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step123 { get; set; }
        public Nullable<int> reactionStats_replyCount_step123 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step124 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step124 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step124 { get; set; }
        public Nullable<int> reactionStats_replyCount_step124 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step125 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step125 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step125 { get; set; }
        public Nullable<int> reactionStats_replyCount_step125 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step126 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step126 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step126 { get; set; }
        public Nullable<int> reactionStats_replyCount_step126 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step127 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step127 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step127 { get; set; }
        public Nullable<int> reactionStats_replyCount_step127 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step128 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step128 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step128 { get; set; }
        public Nullable<int> reactionStats_replyCount_step128 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step129 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step129 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step129 { get; set; }
        public Nullable<int> reactionStats_replyCount_step129 { get; set; }
        /// <summary>
        /// Clearing every block back to null takes 576 separate assignments or a reflection loop
        /// over the step properties. No member here resets them, so a fresh instance is the only
        /// built-in way to get them all null at once.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step130 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step130 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step130 { get; set; }
        public Nullable<int> reactionStats_replyCount_step130 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step131 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step131 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step131 { get; set; }
        public Nullable<int> reactionStats_replyCount_step131 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step132 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step132 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step132 { get; set; }
        public Nullable<int> reactionStats_replyCount_step132 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step133 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step133 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step133 { get; set; }
        public Nullable<int> reactionStats_replyCount_step133 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step134 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step134 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step134 { get; set; }
        public Nullable<int> reactionStats_replyCount_step134 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step135 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step135 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step135 { get; set; }
        public Nullable<int> reactionStats_replyCount_step135 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step136 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step136 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step136 { get; set; }
        public Nullable<int> reactionStats_replyCount_step136 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step137 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step137 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step137 { get; set; }
        public Nullable<int> reactionStats_replyCount_step137 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step138 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step138 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step138 { get; set; }
        public Nullable<int> reactionStats_replyCount_step138 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step139 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step139 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step139 { get; set; }
        public Nullable<int> reactionStats_replyCount_step139 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step140 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step140 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step140 { get; set; }
        public Nullable<int> reactionStats_replyCount_step140 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step141 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step141 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step141 { get; set; }
        public Nullable<int> reactionStats_replyCount_step141 { get; set; }
        public Nullable<int> reactionStats_upVoteCount_step142 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step142 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step142 { get; set; }
        public Nullable<int> reactionStats_replyCount_step142 { get; set; }
        /// <summary>
        /// step143 is the last block, so 143, one less than the block count of 144, is the highest
        /// valid step number. Its reply count is the 4 × 143 + 3 + 1 = 576th property of the series
        /// and the 616th and last property of the class.
        /// </summary>
        public Nullable<int> reactionStats_upVoteCount_step143 { get; set; }
        public Nullable<int> reactionStats_downVoteCount_step143 { get; set; }
        public Nullable<int> reactionStats_abuseVoteCount_step143 { get; set; }
        public Nullable<int> reactionStats_replyCount_step143 { get; set; }

    }
}

/*
 * Adds accessor methods to the partial StringTable class, each returning a display string.
 * Accessors keyed by a name pass that literal name to Marker and build the result again on every
 * call, without touching any shared state. Accessors keyed by a number read CachedStrings at that
 * index. Only when that slot is null do they call Lost, which writes the marker into the slot so
 * that later calls get the stored string back. GetComparisonChars and GetEqualChars return
 * constants from CharacterTables instead. Apart from those two, no accessor here can return null.
 */
namespace Resources {
    /// <summary>
    /// Accessors that callers use and the table does not define. The table's bytes are not in this
    /// project, so each of them, like every defined accessor, yields the marker of its entry.
    /// </summary>
    internal partial class StringTable {
        /// <summary>
        /// The one place where the marker of a lost entry is made: its number (or, for an accessor
        /// that carries no number, its name) between tortoise-shell brackets.
        /// </summary>
        internal static string Marker (string key) {
            // The result is plain concatenation, so it is never null and is built on each call.
            // Marker ("ParenL") gives 〔ParenL〕 and Marker ("424") gives 〔424〕. Name markers and
            // number markers have the same shape; they differ only in whether the text between the
            // brackets is all digits.
            return "\u3014" + key + "\u3015";
        }
        /// <summary>
        /// The number-keyed accessors below call this after finding their slot null. The value of
        /// an assignment expression is the assigned string, so one line both fills the slot and
        /// returns the marker. Lost (424) stores and returns 〔424〕, and a second GetString424 call
        /// reads that slot instead of coming here.
        /// </summary>
        static string Lost (int index) {
            // The text between the brackets comes from index.ToString (), so it is the same
            // decimal number that picked the slot. A caller that read one index and passed another
            // to Lost would store a marker under a number that does not match it.
            return CachedStrings [index] = Marker (index.ToString ());
        }
        /// <summary>
        /// Name-keyed accessors such as this one never read or write CachedStrings. Each call
        /// returns Marker of the literal, here 〔BracketErrorMessage〕. Renaming the method without
        /// changing the literal would leave the old name inside the marker.
        /// </summary>
        public static string BracketErrorMessage () {
            return Marker ("BracketErrorMessage");
        }
        public static string BracketErrorTitle () {
            return Marker ("BracketErrorTitle");
        }
        /// <summary>
        /// The literal given to Marker is all that makes one accessor's output differ from
        /// another's. ColumnIndexOutOfRange gives 〔ColumnIndexOutOfRange〕 on every call, whatever
        /// CachedStrings holds.
        /// </summary>
        public static string ColumnIndexOutOfRange () {
            return Marker ("ColumnIndexOutOfRange");
        }
        public static string ConditionalEnding () {
            return Marker ("ConditionalEnding");
        }
        public static string CyclicReference () {
            return Marker ("CyclicReference");
        }
        /// <summary>
        /// DateParseErrorMessage and DateTimeParseErrorMessage keep separate literals. Their
        /// markers therefore differ, 〔DateParseErrorMessage〕 against 〔DateTimeParseErrorMessage〕,
        /// and the output shows which one was reached.
        /// </summary>
        public static string DateParseErrorMessage () {
            return Marker ("DateParseErrorMessage");
        }
        public static string DateTimeParseErrorMessage () {
            return Marker ("DateTimeParseErrorMessage");
        }
        /// <summary>
        /// The two-letter accessors follow the same rule as the longer ones: the result is exactly
        /// the method name between the brackets, here 〔EI〕.
        /// </summary>
        public static string EI () {
            return Marker ("EI");
        }
        public static string ET () {
            return Marker ("ET");
        }
        public static string EU () {
            return Marker ("EU");
        }
        public static string EV () {
            return Marker ("EV");
        }
        /// <summary>
        /// EW, EX, EY and EZ each pass their own literal, so each of the four returns a different
        /// marker on every call.
        /// </summary>
        public static string EW () {
            return Marker ("EW");
        }
        public static string EX () {
            return Marker ("EX");
        }
        public static string EY () {
            return Marker ("EY");
        }
        public static string EZ () {
            return Marker ("EZ");
        }
        /// <summary>
        /// Returns 〔Element〕. FixedElement further down gives 〔FixedElement〕, so the two never
        /// share a value.
        /// </summary>
        public static string Element () {
            return Marker ("Element");
        }
        public static string EmptyQuoteErrorMessage () {
            return Marker ("EmptyQuoteErrorMessage");
        }
        public static string EmptyQuoteErrorTitle () {
            return Marker ("EmptyQuoteErrorTitle");
        }
        public static string EndList () {
            return Marker ("EndList");
        }
        public static string EnumTableNoExist () {
            return Marker ("EnumTableNoExist");
        }
        /// <summary>
        /// Eu and EU are separate methods with separate literals. C# string comparison is
        /// case-sensitive, so 〔Eu〕 and 〔EU〕 are different strings, and merging the two methods
        /// would change what one set of callers displays.
        /// </summary>
        public static string Eu () {
            return Marker ("Eu");
        }
        public static string Ev () {
            return Marker ("Ev");
        }
        public static string Ew () {
            return Marker ("Ew");
        }
        public static string Ex () {
            return Marker ("Ex");
        }
        /// <summary>
        /// Returns 〔ExpressionInStatementTitle〕. Nothing of this kind is cached, so calling it in a
        /// loop builds the marker afresh each time.
        /// </summary>
        public static string ExpressionInStatementTitle () {
            return Marker ("ExpressionInStatementTitle");
        }
        public static string Ey () {
            return Marker ("Ey");
        }
        public static string Ez () {
            return Marker ("Ez");
        }
        /// <summary>
        /// Marker copies its key with no trimming or change of case, so the capitals survive: the
        /// result is 〔FSPhraseInStatement〕.
        /// </summary>
        public static string FSPhraseInStatement () {
            return Marker ("FSPhraseInStatement");
        }
        /// <summary>
        /// FW to FZ and Fu to Fy are nine separate literals, each equal to its own method name. FW
        /// () gives 〔FW〕 and Fw () gives 〔Fw〕.
        /// </summary>
        public static string FW () {
            return Marker ("FW");
        }
        public static string FX () {
            return Marker ("FX");
        }
        public static string FY () {
            return Marker ("FY");
        }
        public static string FZ () {
            return Marker ("FZ");
        }
        /// <summary>
        /// Returns 〔FixedElement〕 on every call. It has no link to Element () above or to any
        /// stored slot.
        /// </summary>
        public static string FixedElement () {
            return Marker ("FixedElement");
        }
        public static string Fu () {
            return Marker ("Fu");
        }
        public static string Fv () {
            return Marker ("Fv");
        }
        public static string Fw () {
            return Marker ("Fw");
        }
        public static string Fx () {
            return Marker ("Fx");
        }
        public static string Fy () {
            return Marker ("Fy");
        }
        /// <summary>
        /// GD, GE and GJ, like Gc, Gd and Ge below, return their own names in brackets; GJ () gives
        /// 〔GJ〕.
        /// </summary>
        public static string GD () {
            return Marker ("GD");
        }
        public static string GE () {
            return Marker ("GE");
        }
        public static string GJ () {
            return Marker ("GJ");
        }
        /// <summary>
        /// Gc differs from GD and the others only by its literal. Its marker is 〔Gc〕.
        /// </summary>
        public static string Gc () {
            return Marker ("Gc");
        }
        public static string Gd () {
            return Marker ("Gd");
        }
        public static string Ge () {
            return Marker ("Ge");
        }
        /// <summary>
        /// Each Get…BracketText accessor returns its full name with the prefix, so
        /// GetBlockBracketText () yields 〔GetBlockBracketText〕 rather than any bracket characters
        /// themselves.
        /// </summary>
        public static string GetBlockBracketText () {
            return Marker ("GetBlockBracketText");
        }
        public static string GetChainBracketText () {
            return Marker ("GetChainBracketText");
        }
        /// <summary>
        /// The plain twin of this entry is the constant of the same name in CharacterTables.
        /// </summary>
        public static string GetComparisonChars () {
            // Unlike its neighbours, this builds no marker and stores nothing. It returns whatever
            // ComparisonChars holds at the time of the call.
            return App.Delegates.CharacterTables.ComparisonChars;
        }
        /// <summary>
        /// The marker accessors resume here. GetComplementErrorMessage and GetComplementErrorTitle
        /// give 〔GetComplementErrorMessage〕 and 〔GetComplementErrorTitle〕, so message and title
        /// stay distinct.
        /// </summary>
        public static string GetComplementErrorMessage () {
            return Marker ("GetComplementErrorMessage");
        }
        public static string GetComplementErrorTitle () {
            return Marker ("GetComplementErrorTitle");
        }
        public static string GetCompleteBracketText () {
            return Marker ("GetCompleteBracketText");
        }
        public static string GetConditionSuffix () {
            return Marker ("GetConditionSuffix");
        }
        /// <summary>
        /// The plain twin of this entry is the constant of the same name in CharacterTables.
        /// </summary>
        public static string GetEqualChars () {
            // Reads EqualsChars directly on each call. The result is neither wrapped in brackets
            // nor written to CachedStrings.
            return App.Delegates.CharacterTables.EqualsChars;
        }
        /// <summary>
        /// GetFormalSuffix and GetConditionSuffix above each return their own marker. Neither
        /// depends on the other or on any stored state.
        /// </summary>
        public static string GetFormalSuffix () {
            return Marker ("GetFormalSuffix");
        }
        public static string GetGroupBracketText () {
            return Marker ("GetGroupBracketText");
        }
        public static string GetIndexLabel () {
            return Marker ("GetIndexLabel");
        }
        public static string GetLiteralBracketText () {
            return Marker ("GetLiteralBracketText");
        }
        /// <summary>
        /// The result, 〔GetMemberSeparator〕, is a whole bracketed word. Any code that splits text
        /// on this value splits on that entire string, not on one character.
        /// </summary>
        public static string GetMemberSeparator () {
            return Marker ("GetMemberSeparator");
        }
        public static string GetParameterClose () {
            return Marker ("GetParameterClose");
        }
        public static string GetParticleErrorTitle () {
            return Marker ("GetParticleErrorTitle");
        }
        public static string GetQuoteErrorMessage () {
            return Marker ("GetQuoteErrorMessage");
        }
        public static string GetQuoteErrorTitle () {
            return Marker ("GetQuoteErrorTitle");
        }
        /// <summary>
        /// First of the number-keyed accessors. If CachedStrings [1218] already holds a string,
        /// that string is returned unchanged. Only when the slot is null does Lost (1218) run,
        /// storing 〔1218〕 so the next call takes the first branch.
        /// </summary>
        public static string GetString1218 () {
            return CachedStrings [1218] ?? Lost (1218);
        }
        /// <summary>
        /// The numbers need not be consecutive: 1218 is followed by 1220 and 1221. Each accessor
        /// reads, and if need be fills, only its own slot, so slot 1219 is never touched here.
        /// </summary>
        public static string GetString1220 () {
            return CachedStrings [1220] ?? Lost (1220);
        }
        public static string GetString1221 () {
            return CachedStrings [1221] ?? Lost (1221);
        }
        /// <summary>
        /// The number in the method name, the index read and the index passed to Lost must all
        /// agree. For GetString381 all three are 381, and the marker is 〔381〕.
        /// </summary>
        public static string GetString381 () {
            return CachedStrings [381] ?? Lost (381);
        }
        public static string GetString398 () {
            return CachedStrings [398] ?? Lost (398);
        }
        /// <summary>
        /// GetString418 to GetString455 form an unbroken run. Each fills only its own slot on first
        /// use, so a call to GetString430 leaves slots 418 to 429 as they were.
        /// </summary>
        public static string GetString418 () {
            return CachedStrings [418] ?? Lost (418);
        }
        public static string GetString419 () {
            return CachedStrings [419] ?? Lost (419);
        }
        public static string GetString420 () {
            return CachedStrings [420] ?? Lost (420);
        }
        public static string GetString421 () {
            return CachedStrings [421] ?? Lost (421);
        }
        public static string GetString422 () {
            return CachedStrings [422] ?? Lost (422);
        }
        public static string GetString423 () {
            return CachedStrings [423] ?? Lost (423);
        }
        public static string GetString424 () {
            return CachedStrings [424] ?? Lost (424);
        }
        public static string GetString425 () {
            return CachedStrings [425] ?? Lost (425);
        }
        public static string GetString426 () {
            return CachedStrings [426] ?? Lost (426);
        }
        public static string GetString427 () {
            return CachedStrings [427] ?? Lost (427);
        }
        /// <summary>
        /// A slot that already holds any non-null string is never overwritten by these accessors;
        /// only null leads to Lost.
        /// </summary>
        public static string GetString428 () {
            return CachedStrings [428] ?? Lost (428);
        }
        public static string GetString429 () {
            return CachedStrings [429] ?? Lost (429);
        }
        public static string GetString430 () {
            return CachedStrings [430] ?? Lost (430);
        }
        public static string GetString431 () {
            return CachedStrings [431] ?? Lost (431);
        }
        public static string GetString432 () {
            return CachedStrings [432] ?? Lost (432);
        }
        public static string GetString433 () {
            return CachedStrings [433] ?? Lost (433);
        }
        public static string GetString434 () {
            return CachedStrings [434] ?? Lost (434);
        }
        public static string GetString435 () {
            return CachedStrings [435] ?? Lost (435);
        }
        public static string GetString436 () {
            return CachedStrings [436] ?? Lost (436);
        }
        public static string GetString437 () {
            return CachedStrings [437] ?? Lost (437);
        }
        public static string GetString438 () {
            return CachedStrings [438] ?? Lost (438);
        }
        public static string GetString439 () {
            return CachedStrings [439] ?? Lost (439);
        }
        public static string GetString440 () {
            return CachedStrings [440] ?? Lost (440);
        }
        public static string GetString441 () {
            return CachedStrings [441] ?? Lost (441);
        }
        public static string GetString442 () {
            return CachedStrings [442] ?? Lost (442);
        }
        public static string GetString443 () {
            return CachedStrings [443] ?? Lost (443);
        }
        public static string GetString444 () {
            return CachedStrings [444] ?? Lost (444);
        }
        public static string GetString445 () {
            return CachedStrings [445] ?? Lost (445);
        }
        public static string GetString446 () {
            return CachedStrings [446] ?? Lost (446);
        }
        public static string GetString447 () {
            return CachedStrings [447] ?? Lost (447);
        }
        public static string GetString448 () {
            return CachedStrings [448] ?? Lost (448);
        }
        public static string GetString449 () {
            return CachedStrings [449] ?? Lost (449);
        }
        public static string GetString450 () {
            return CachedStrings [450] ?? Lost (450);
        }
        public static string GetString451 () {
            return CachedStrings [451] ?? Lost (451);
        }
        public static string GetString452 () {
            return CachedStrings [452] ?? Lost (452);
        }
        public static string GetString453 () {
            return CachedStrings [453] ?? Lost (453);
        }
        public static string GetString454 () {
            return CachedStrings [454] ?? Lost (454);
        }
        public static string GetString455 () {
            return CachedStrings [455] ?? Lost (455);
        }
        /// <summary>
        /// GetString473 stands alone between 455 and 479. It reads slot 473 and falls back to
        /// 〔473〕.
        /// </summary>
        public static string GetString473 () {
            return CachedStrings [473] ?? Lost (473);
        }
        /// <summary>
        /// GetString479 starts a run that reaches GetString555. A first call to GetString500 with a
        /// null slot stores 〔500〕 there, and later calls return that same stored string object.
        /// </summary>
        public static string GetString479 () {
            return CachedStrings [479] ?? Lost (479);
        }
        public static string GetString480 () {
            return CachedStrings [480] ?? Lost (480);
        }
        public static string GetString481 () {
            return CachedStrings [481] ?? Lost (481);
        }
        public static string GetString482 () {
            return CachedStrings [482] ?? Lost (482);
        }
        public static string GetString483 () {
            return CachedStrings [483] ?? Lost (483);
        }
        public static string GetString484 () {
            return CachedStrings [484] ?? Lost (484);
        }
        public static string GetString485 () {
            return CachedStrings [485] ?? Lost (485);
        }
        public static string GetString486 () {
            return CachedStrings [486] ?? Lost (486);
        }
        public static string GetString487 () {
            return CachedStrings [487] ?? Lost (487);
        }
        public static string GetString488 () {
            return CachedStrings [488] ?? Lost (488);
        }
        public static string GetString489 () {
            return CachedStrings [489] ?? Lost (489);
        }
        public static string GetString490 () {
            return CachedStrings [490] ?? Lost (490);
        }
        public static string GetString491 () {
            return CachedStrings [491] ?? Lost (491);
        }
        public static string GetString492 () {
            return CachedStrings [492] ?? Lost (492);
        }
        public static string GetString493 () {
            return CachedStrings [493] ?? Lost (493);
        }
        public static string GetString494 () {
            return CachedStrings [494] ?? Lost (494);
        }
        public static string GetString495 () {
            return CachedStrings [495] ?? Lost (495);
        }
        public static string GetString496 () {
            return CachedStrings [496] ?? Lost (496);
        }
        public static string GetString497 () {
            return CachedStrings [497] ?? Lost (497);
        }
        public static string GetString498 () {
            return CachedStrings [498] ?? Lost (498);
        }
        public static string GetString499 () {
            return CachedStrings [499] ?? Lost (499);
        }
        public static string GetString500 () {
            return CachedStrings [500] ?? Lost (500);
        }
        public static string GetString501 () {
            return CachedStrings [501] ?? Lost (501);
        }
        public static string GetString502 () {
            return CachedStrings [502] ?? Lost (502);
        }
        public static string GetString503 () {
            return CachedStrings [503] ?? Lost (503);
        }
        public static string GetString504 () {
            return CachedStrings [504] ?? Lost (504);
        }
        public static string GetString505 () {
            return CachedStrings [505] ?? Lost (505);
        }
        public static string GetString506 () {
            return CachedStrings [506] ?? Lost (506);
        }
        public static string GetString507 () {
            return CachedStrings [507] ?? Lost (507);
        }
        public static string GetString508 () {
            return CachedStrings [508] ?? Lost (508);
        }
        public static string GetString509 () {
            return CachedStrings [509] ?? Lost (509);
        }
        public static string GetString510 () {
            return CachedStrings [510] ?? Lost (510);
        }
        public static string GetString511 () {
            return CachedStrings [511] ?? Lost (511);
        }
        public static string GetString512 () {
            return CachedStrings [512] ?? Lost (512);
        }
        public static string GetString513 () {
            return CachedStrings [513] ?? Lost (513);
        }
        public static string GetString514 () {
            return CachedStrings [514] ?? Lost (514);
        }
        public static string GetString515 () {
            return CachedStrings [515] ?? Lost (515);
        }
        public static string GetString516 () {
            return CachedStrings [516] ?? Lost (516);
        }
        public static string GetString517 () {
            return CachedStrings [517] ?? Lost (517);
        }
        public static string GetString518 () {
            return CachedStrings [518] ?? Lost (518);
        }
        public static string GetString519 () {
            return CachedStrings [519] ?? Lost (519);
        }
        public static string GetString520 () {
            return CachedStrings [520] ?? Lost (520);
        }
        public static string GetString521 () {
            return CachedStrings [521] ?? Lost (521);
        }
        public static string GetString522 () {
            return CachedStrings [522] ?? Lost (522);
        }
        public static string GetString523 () {
            return CachedStrings [523] ?? Lost (523);
        }
        public static string GetString524 () {
            return CachedStrings [524] ?? Lost (524);
        }
        public static string GetString525 () {
            return CachedStrings [525] ?? Lost (525);
        }
        public static string GetString526 () {
            return CachedStrings [526] ?? Lost (526);
        }
        public static string GetString527 () {
            return CachedStrings [527] ?? Lost (527);
        }
        public static string GetString528 () {
            return CachedStrings [528] ?? Lost (528);
        }
        public static string GetString529 () {
            return CachedStrings [529] ?? Lost (529);
        }
        public static string GetString530 () {
            return CachedStrings [530] ?? Lost (530);
        }
        public static string GetString531 () {
            return CachedStrings [531] ?? Lost (531);
        }
        public static string GetString532 () {
            return CachedStrings [532] ?? Lost (532);
        }
        public static string GetString533 () {
            return CachedStrings [533] ?? Lost (533);
        }
        public static string GetString534 () {
            return CachedStrings [534] ?? Lost (534);
        }
        public static string GetString535 () {
            return CachedStrings [535] ?? Lost (535);
        }
        public static string GetString536 () {
            return CachedStrings [536] ?? Lost (536);
        }
        public static string GetString537 () {
            return CachedStrings [537] ?? Lost (537);
        }
        public static string GetString538 () {
            return CachedStrings [538] ?? Lost (538);
        }
        public static string GetString539 () {
            return CachedStrings [539] ?? Lost (539);
        }
        public static string GetString540 () {
            return CachedStrings [540] ?? Lost (540);
        }
        public static string GetString541 () {
            return CachedStrings [541] ?? Lost (541);
        }
        public static string GetString542 () {
            return CachedStrings [542] ?? Lost (542);
        }
        public static string GetString543 () {
            return CachedStrings [543] ?? Lost (543);
        }
        public static string GetString544 () {
            return CachedStrings [544] ?? Lost (544);
        }
        public static string GetString545 () {
            return CachedStrings [545] ?? Lost (545);
        }
        public static string GetString546 () {
            return CachedStrings [546] ?? Lost (546);
        }
        public static string GetString547 () {
            return CachedStrings [547] ?? Lost (547);
        }
        public static string GetString548 () {
            return CachedStrings [548] ?? Lost (548);
        }
        public static string GetString549 () {
            return CachedStrings [549] ?? Lost (549);
        }
        public static string GetString550 () {
            return CachedStrings [550] ?? Lost (550);
        }
        public static string GetString551 () {
            return CachedStrings [551] ?? Lost (551);
        }
        public static string GetString552 () {
            return CachedStrings [552] ?? Lost (552);
        }
        public static string GetString553 () {
            return CachedStrings [553] ?? Lost (553);
        }
        public static string GetString554 () {
            return CachedStrings [554] ?? Lost (554);
        }
        public static string GetString555 () {
            return CachedStrings [555] ?? Lost (555);
        }
        /// <summary>
        /// GetString559 stands apart, and 571 to 587 follow as a run. Each accessor reads and
        /// writes only its own index.
        /// </summary>
        public static string GetString559 () {
            return CachedStrings [559] ?? Lost (559);
        }
        public static string GetString571 () {
            return CachedStrings [571] ?? Lost (571);
        }
        public static string GetString572 () {
            return CachedStrings [572] ?? Lost (572);
        }
        public static string GetString573 () {
            return CachedStrings [573] ?? Lost (573);
        }
        public static string GetString574 () {
            return CachedStrings [574] ?? Lost (574);
        }
        public static string GetString575 () {
            return CachedStrings [575] ?? Lost (575);
        }
        public static string GetString576 () {
            return CachedStrings [576] ?? Lost (576);
        }
        public static string GetString577 () {
            return CachedStrings [577] ?? Lost (577);
        }
        public static string GetString578 () {
            return CachedStrings [578] ?? Lost (578);
        }
        public static string GetString579 () {
            return CachedStrings [579] ?? Lost (579);
        }
        public static string GetString580 () {
            return CachedStrings [580] ?? Lost (580);
        }
        public static string GetString581 () {
            return CachedStrings [581] ?? Lost (581);
        }
        public static string GetString582 () {
            return CachedStrings [582] ?? Lost (582);
        }
        public static string GetString583 () {
            return CachedStrings [583] ?? Lost (583);
        }
        public static string GetString584 () {
            return CachedStrings [584] ?? Lost (584);
        }
        public static string GetString585 () {
            return CachedStrings [585] ?? Lost (585);
        }
        public static string GetString586 () {
            return CachedStrings [586] ?? Lost (586);
        }
        public static string GetString587 () {
            return CachedStrings [587] ?? Lost (587);
        }
        /// <summary>
        /// GetString595 and GetString596 fill slots 595 and 596 on first use, with 〔595〕 and 〔596〕
        /// respectively.
        /// </summary>
        public static string GetString595 () {
            return CachedStrings [595] ?? Lost (595);
        }
        public static string GetString596 () {
            return CachedStrings [596] ?? Lost (596);
        }
        /// <summary>
        /// If slot 633 is null, the marker written there and returned is 〔633〕.
        /// </summary>
        public static string GetString633 () {
            return CachedStrings [633] ?? Lost (633);
        }
        /// <summary>
        /// GetString745 and GetString746 come first, then a run from 749 to 777. For index 777, a
        /// first call with a null slot caches 〔777〕.
        /// </summary>
        public static string GetString745 () {
            return CachedStrings [745] ?? Lost (745);
        }
        public static string GetString746 () {
            return CachedStrings [746] ?? Lost (746);
        }
        public static string GetString749 () {
            return CachedStrings [749] ?? Lost (749);
        }
        public static string GetString750 () {
            return CachedStrings [750] ?? Lost (750);
        }
        public static string GetString751 () {
            return CachedStrings [751] ?? Lost (751);
        }
        public static string GetString752 () {
            return CachedStrings [752] ?? Lost (752);
        }
        public static string GetString753 () {
            return CachedStrings [753] ?? Lost (753);
        }
        public static string GetString754 () {
            return CachedStrings [754] ?? Lost (754);
        }
        public static string GetString755 () {
            return CachedStrings [755] ?? Lost (755);
        }
        public static string GetString756 () {
            return CachedStrings [756] ?? Lost (756);
        }
        public static string GetString757 () {
            return CachedStrings [757] ?? Lost (757);
        }
        public static string GetString758 () {
            return CachedStrings [758] ?? Lost (758);
        }
        public static string GetString759 () {
            return CachedStrings [759] ?? Lost (759);
        }
        public static string GetString760 () {
            return CachedStrings [760] ?? Lost (760);
        }
        public static string GetString761 () {
            return CachedStrings [761] ?? Lost (761);
        }
        public static string GetString762 () {
            return CachedStrings [762] ?? Lost (762);
        }
        public static string GetString763 () {
            return CachedStrings [763] ?? Lost (763);
        }
        public static string GetString764 () {
            return CachedStrings [764] ?? Lost (764);
        }
        public static string GetString765 () {
            return CachedStrings [765] ?? Lost (765);
        }
        public static string GetString766 () {
            return CachedStrings [766] ?? Lost (766);
        }
        public static string GetString767 () {
            return CachedStrings [767] ?? Lost (767);
        }
        public static string GetString768 () {
            return CachedStrings [768] ?? Lost (768);
        }
        public static string GetString769 () {
            return CachedStrings [769] ?? Lost (769);
        }
        public static string GetString770 () {
            return CachedStrings [770] ?? Lost (770);
        }
        public static string GetString771 () {
            return CachedStrings [771] ?? Lost (771);
        }
        public static string GetString772 () {
            return CachedStrings [772] ?? Lost (772);
        }
        public static string GetString773 () {
            return CachedStrings [773] ?? Lost (773);
        }
        public static string GetString774 () {
            return CachedStrings [774] ?? Lost (774);
        }
        public static string GetString775 () {
            return CachedStrings [775] ?? Lost (775);
        }
        public static string GetString776 () {
            return CachedStrings [776] ?? Lost (776);
        }
        public static string GetString777 () {
            return CachedStrings [777] ?? Lost (777);
        }
        /// <summary>
        /// The last GetString accessors, 809, 813, 816 and 817, use the same step of reading the
        /// slot and filling it only if null.
        /// </summary>
        public static string GetString809 () {
            return CachedStrings [809] ?? Lost (809);
        }
        public static string GetString813 () {
            return CachedStrings [813] ?? Lost (813);
        }
        public static string GetString816 () {
            return CachedStrings [816] ?? Lost (816);
        }
        public static string GetString817 () {
            return CachedStrings [817] ?? Lost (817);
        }
        /// <summary>
        /// The name-keyed markers resume. GetTokenBracketText gives 〔GetTokenBracketText〕 and, like
        /// GetUnknownBracketText below, stores nothing.
        /// </summary>
        public static string GetTokenBracketText () {
            return Marker ("GetTokenBracketText");
        }
        /// <summary>
        /// GetTryErrorMessage and GetTryErrorTitle return different markers, so the two stay apart
        /// wherever both are shown.
        /// </summary>
        public static string GetTryErrorMessage () {
            return Marker ("GetTryErrorMessage");
        }
        public static string GetTryErrorTitle () {
            return Marker ("GetTryErrorTitle");
        }
        public static string GetUnknownBracketText () {
            return Marker ("GetUnknownBracketText");
        }
        /// <summary>
        /// The literal is the whole method name, including the Get文字列_ prefix and the underscores,
        /// so the result is 〔Get文字列_この記法はサポートされていません〕.
        /// </summary>
        public static string Get文字列_この記法はサポートされていません () {
            return Marker ("Get文字列_この記法はサポートされていません");
        }
        public static string Get文字列_この記法は使用できません () {
            return Marker ("Get文字列_この記法は使用できません");
        }
        public static string Get文字列_は既に宣言されています () {
            return Marker ("Get文字列_は既に宣言されています");
        }
        public static string Get文字列_ブロック句_つくがありません () {
            return Marker ("Get文字列_ブロック句_つくがありません");
        }
        public static string Get文字列_ブロック句_内容がありません () {
            return Marker ("Get文字列_ブロック句_内容がありません");
        }
        public static string Get文字列_ブロック句_閉じがありません () {
            return Marker ("Get文字列_ブロック句_閉じがありません");
        }
        public static string Get文字列_リスト内部でエラー () {
            return Marker ("Get文字列_リスト内部でエラー");
        }
        /// <summary>
        /// The Get文字列_列挙体定義kp_ accessors share a prefix, but each passes its own full name, so no
        /// two of them return the same marker.
        /// </summary>
        public static string Get文字列_列挙体定義kp_list値の後でエラー () {
            return Marker ("Get文字列_列挙体定義kp_list値の後でエラー");
        }
        public static string Get文字列_列挙体定義kp_list先頭でエラー () {
            return Marker ("Get文字列_列挙体定義kp_list先頭でエラー");
        }
        public static string Get文字列_列挙体定義kp_キー値が二項演算式 () {
            return Marker ("Get文字列_列挙体定義kp_キー値が二項演算式");
        }
        public static string Get文字列_列挙体定義kp_値の位置でエラー () {
            return Marker ("Get文字列_列挙体定義kp_値の位置でエラー");
        }
        public static string Get文字列_列挙体定義kp_値の式で不正なトークン () {
            return Marker ("Get文字列_列挙体定義kp_値の式で不正なトークン");
        }
        public static string Get文字列_列挙体定義kp_閉じ括弧がありません () {
            return Marker ("Get文字列_列挙体定義kp_閉じ括弧がありません");
        }
        public static string Get文字列_句読点角カッコ () {
            return Marker ("Get文字列_句読点角カッコ");
        }
        public static string Get文字列_右括弧でエラー () {
            return Marker ("Get文字列_右括弧でエラー");
        }
        /// <summary>
        /// The shortest Get文字列_ accessor still returns its full key, 〔Get文字列_変数〕, not just the part
        /// after the prefix.
        /// </summary>
        public static string Get文字列_変数 () {
            return Marker ("Get文字列_変数");
        }
        /// <summary>
        /// The four Get文字列_変数宣言_ accessors and the three longer 変数宣言 ones below hold independent
        /// literals. Editing one changes only its own marker.
        /// </summary>
        public static string Get文字列_変数宣言_型エラー () {
            return Marker ("Get文字列_変数宣言_型エラー");
        }
        public static string Get文字列_変数宣言_変数名エラー () {
            return Marker ("Get文字列_変数宣言_変数名エラー");
        }
        public static string Get文字列_変数宣言_終点エラー () {
            return Marker ("Get文字列_変数宣言_終点エラー");
        }
        public static string Get文字列_変数宣言_重複エラー () {
            return Marker ("Get文字列_変数宣言_重複エラー");
        }
        public static string Get文字列_変数宣言で型を所望しているのに型を取得できませんでした () {
            return Marker ("Get文字列_変数宣言で型を所望しているのに型を取得できませんでした");
        }
        public static string Get文字列_変数宣言で変数名ではありません () {
            return Marker ("Get文字列_変数宣言で変数名ではありません");
        }
        public static string Get文字列_変数宣言の終点がありません () {
            return Marker ("Get文字列_変数宣言の終点がありません");
        }
        /// <summary>
        /// The Get文字列_辞書定数句_ group has literals of its own. The same kind of error reported through
        /// this group and through the 列挙体定義kp_ group yields different markers.
        /// </summary>
        public static string Get文字列_辞書定数句_list値の後でエラー () {
            return Marker ("Get文字列_辞書定数句_list値の後でエラー");
        }
        public static string Get文字列_辞書定数句_list先頭でエラー () {
            return Marker ("Get文字列_辞書定数句_list先頭でエラー");
        }
        public static string Get文字列_辞書定数句_値の位置でエラー () {
            return Marker ("Get文字列_辞書定数句_値の位置でエラー");
        }
        public static string Get文字列_辞書定数句_値の式でエラー () {
            return Marker ("Get文字列_辞書定数句_値の式でエラー");
        }
        public static string Get文字列_辞書定数句_値の式で不正なトークン () {
            return Marker ("Get文字列_辞書定数句_値の式で不正なトークン");
        }
        public static string Get文字列_辞書定数句_右角括弧でエラー () {
            return Marker ("Get文字列_辞書定数句_右角括弧でエラー");
        }
        public static string Get文字列_辞書定数句_閉じ括弧がありません () {
            return Marker ("Get文字列_辞書定数句_閉じ括弧がありません");
        }
        /// <summary>
        /// The result is 〔GreaterThan〕, a bracketed word. Comparing text against it compares
        /// against that whole marker, not a single symbol; the same holds for LessThan below.
        /// </summary>
        public static string GreaterThan () {
            return Marker ("GreaterThan");
        }
        /// <summary>
        /// InvalidNumberForInsert, InvalidValue and InvalidValueForList each give a marker of their
        /// own name and share no state.
        /// </summary>
        public static string InvalidNumberForInsert () {
            return Marker ("InvalidNumberForInsert");
        }
        public static string InvalidValue () {
            return Marker ("InvalidValue");
        }
        public static string InvalidValueForList () {
            return Marker ("InvalidValueForList");
        }
        /// <summary>
        /// ItPronoun, ItPronounErrorMessage and ItPronounErrorTitle are three distinct literals
        /// with three distinct markers.
        /// </summary>
        public static string ItPronoun () {
            return Marker ("ItPronoun");
        }
        public static string ItPronounErrorMessage () {
            return Marker ("ItPronounErrorMessage");
        }
        public static string ItPronounErrorTitle () {
            return Marker ("ItPronounErrorTitle");
        }
        /// <summary>
        /// KB to KL, with DY placed among them, return their own names in brackets; KL () gives
        /// 〔KL〕.
        /// </summary>
        public static string KB () {
            return Marker ("KB");
        }
        public static string KC () {
            return Marker ("KC");
        }
        public static string KD () {
            return Marker ("KD");
        }
        public static string KE () {
            return Marker ("KE");
        }
        /// <summary>
        /// DY sits among the K accessors but works the same way. It returns 〔DY〕 and has no tie to
        /// the methods around it.
        /// </summary>
        public static string DY () {
            return Marker ("DY");
        }
        public static string KF () {
            return Marker ("KF");
        }
        public static string KG () {
            return Marker ("KG");
        }
        public static string KH () {
            return Marker ("KH");
        }
        public static string KI () {
            return Marker ("KI");
        }
        public static string KJ () {
            return Marker ("KJ");
        }
        public static string KK () {
            return Marker ("KK");
        }
        public static string KL () {
            return Marker ("KL");
        }
        /// <summary>
        /// Kb to Kl match KB to KL only in spelling. Each returns its own marker, so Kb () gives
        /// 〔Kb〕 while KB () gives 〔KB〕.
        /// </summary>
        public static string Kb () {
            return Marker ("Kb");
        }
        public static string Kc () {
            return Marker ("Kc");
        }
        public static string Kd () {
            return Marker ("Kd");
        }
        public static string Ke () {
            return Marker ("Ke");
        }
        public static string Kf () {
            return Marker ("Kf");
        }
        public static string Kg () {
            return Marker ("Kg");
        }
        public static string Kh () {
            return Marker ("Kh");
        }
        public static string Ki () {
            return Marker ("Ki");
        }
        public static string Kj () {
            return Marker ("Kj");
        }
        public static string Kk () {
            return Marker ("Kk");
        }
        public static string Kl () {
            return Marker ("Kl");
        }
        /// <summary>
        /// Returns 〔LessThan〕, a bracketed word like GreaterThan above, not a single character.
        /// </summary>
        public static string LessThan () {
            return Marker ("LessThan");
        }
        /// <summary>
        /// The LookupString accessors follow the GetString pattern on slots 1159 to 1161. A first
        /// LookupString1160 call with a null slot caches 〔1160〕.
        /// </summary>
        public static string LookupString1159 () {
            return CachedStrings [1159] ?? Lost (1159);
        }
        public static string LookupString1160 () {
            return CachedStrings [1160] ?? Lost (1160);
        }
        public static string LookupString1161 () {
            return CachedStrings [1161] ?? Lost (1161);
        }
        /// <summary>
        /// NegativeConditionalEnding and ConditionalEnding above have different literals and so
        /// different markers.
        /// </summary>
        public static string NegativeConditionalEnding () {
            return Marker ("NegativeConditionalEnding");
        }
        public static string NothingSpecifiedTo () {
            return Marker ("NothingSpecifiedTo");
        }
        public static string NothingWord () {
            return Marker ("NothingWord");
        }
        /// <summary>
        /// ParenL and ParenR return 〔ParenL〕 and 〔ParenR〕. Code using them as delimiters would
        /// match those whole bracketed names.
        /// </summary>
        public static string ParenL () {
            return Marker ("ParenL");
        }
        public static string ParenR () {
            return Marker ("ParenR");
        }
        public static string QuotedVerbErrorMessage () {
            return Marker ("QuotedVerbErrorMessage");
        }
        public static string QuotedVerbErrorTitle () {
            return Marker ("QuotedVerbErrorTitle");
        }
        /// <summary>
        /// RuntimeArgEssential2 to RuntimeArgEssential5 carry their digit inside the literal,
        /// giving 〔RuntimeArgEssential2〕 to 〔RuntimeArgEssential5〕. These digits are part of the
        /// name, not slot numbers, and nothing is cached.
        /// </summary>
        public static string RuntimeArgEssential2 () {
            return Marker ("RuntimeArgEssential2");
        }
        public static string RuntimeArgEssential3 () {
            return Marker ("RuntimeArgEssential3");
        }
        public static string RuntimeArgEssential4 () {
            return Marker ("RuntimeArgEssential4");
        }
        public static string RuntimeArgEssential5 () {
            return Marker ("RuntimeArgEssential5");
        }
        /// <summary>
        /// StaticReceiverMissing1 and StaticReceiverMissing2 also end in a digit but are
        /// name-keyed; the digit stays inside the marker.
        /// </summary>
        public static string StaticReceiverMissing1 () {
            return Marker ("StaticReceiverMissing1");
        }
        public static string StaticReceiverMissing2 () {
            return Marker ("StaticReceiverMissing2");
        }
        public static string ThisPronoun () {
            return Marker ("ThisPronoun");
        }
        /// <summary>
        /// The mixed Latin and Japanese name is kept whole, giving 〔To配列〕.
        /// </summary>
        public static string To配列 () {
            return Marker ("To配列");
        }
        /// <summary>
        /// TypeWriteL, TypeWriteR and TypeWriteUnknown each return their bracketed name. Unlike
        /// GetComparisonChars, none of them reads CharacterTables.
        /// </summary>
        public static string TypeWriteL () {
            return Marker ("TypeWriteL");
        }
        public static string TypeWriteR () {
            return Marker ("TypeWriteR");
        }
        public static string TypeWriteUnknown () {
            return Marker ("TypeWriteUnknown");
        }
        /// <summary>
        /// Takes no argument, so the result is always 〔UnableToConvertFrom〕 and never includes a
        /// type or a value.
        /// </summary>
        public static string UnableToConvertFrom () {
            return Marker ("UnableToConvertFrom");
        }
        /// <summary>
        /// UnclosedQuoteErrorTitle, UnclosedRawStringErrorTitle and UnclosedStringMessage return
        /// three separate markers.
        /// </summary>
        public static string UnclosedQuoteErrorTitle () {
            return Marker ("UnclosedQuoteErrorTitle");
        }
        public static string UnclosedRawStringErrorTitle () {
            return Marker ("UnclosedRawStringErrorTitle");
        }
        public static string UnclosedStringMessage () {
            return Marker ("UnclosedStringMessage");
        }
        /// <summary>
        /// Returns 〔WordJoiner〕, twelve characters long: ten for the name and two for the brackets.
        /// </summary>
        public static string WordJoiner () {
            return Marker ("WordJoiner");
        }
        /// <summary>
        /// eA to eF and ea to ef are twelve accessors, each returning its own name in brackets; eA
        /// () gives 〔eA〕.
        /// </summary>
        public static string eA () {
            return Marker ("eA");
        }
        public static string eB () {
            return Marker ("eB");
        }
        public static string eC () {
            return Marker ("eC");
        }
        public static string eD () {
            return Marker ("eD");
        }
        public static string eE () {
            return Marker ("eE");
        }
        public static string eF () {
            return Marker ("eF");
        }
        /// <summary>
        /// ea is distinct from eA above. C# compares the literals by case, so 〔ea〕 and 〔eA〕 are
        /// different results.
        /// </summary>
        public static string ea () {
            return Marker ("ea");
        }
        public static string eb () {
            return Marker ("eb");
        }
        public static string ec () {
            return Marker ("ec");
        }
        public static string ed () {
            return Marker ("ed");
        }
        public static string ee () {
            return Marker ("ee");
        }
        public static string ef () {
            return Marker ("ef");
        }
        /// <summary>
        /// fl, gx and kj each return their two letters in brackets. kj is distinct from KJ and Kj
        /// above.
        /// </summary>
        public static string fl () {
            return Marker ("fl");
        }
        public static string gx () {
            return Marker ("gx");
        }
        public static string kj () {
            return Marker ("kj");
        }
        /// <summary>
        /// 日時文字列形式例外 and 日時期間文字列形式例外 are name-keyed. Their markers are the names themselves in
        /// brackets, separate from those of DateParseErrorMessage and DateTimeParseErrorMessage.
        /// </summary>
        public static string 日時文字列形式例外 () {
            return Marker ("日時文字列形式例外");
        }
        public static string 日時期間文字列形式例外 () {
            return Marker ("日時期間文字列形式例外");
        }
        /// <summary>
        /// dH to dL and dg to dl follow the two-letter pattern. dL () gives 〔dL〕 and dl () gives
        /// 〔dl〕, two different strings.
        /// </summary>
        public static string dH () {
            return Marker ("dH");
        }
        public static string dI () {
            return Marker ("dI");
        }
        public static string dJ () {
            return Marker ("dJ");
        }
        public static string dK () {
            return Marker ("dK");
        }
        public static string dL () {
            return Marker ("dL");
        }
        public static string dg () {
            return Marker ("dg");
        }
        public static string dh () {
            return Marker ("dh");
        }
        public static string di () {
            return Marker ("di");
        }
        public static string dj () {
            return Marker ("dj");
        }
        public static string dk () {
            return Marker ("dk");
        }
        /// <summary>
        /// The last accessor. Like every name-keyed one, it neither reads nor writes CachedStrings.
        /// </summary>
        public static string dl () {
            return Marker ("dl");
        }
    }
}

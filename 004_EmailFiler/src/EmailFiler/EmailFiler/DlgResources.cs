/*
 * Holds numeric dialog control and command IDs as public static long fields, grouped in regions
 * named after .rc resource scripts. Nothing here computes anything: each field only carries a
 * number, and most regions assign their numbers in consecutive runs that can be read off as base
 * plus offset. Because the fields are static and not const, readers get the current value at run
 * time rather than a copy compiled into their own code, and any assignment would change it for
 * every reader. Values repeat between regions (0x17c is CDATABASE, PDATABASE and QODATABASE), so a
 * number alone doesn't identify one field. The NEXT_VALUE fields at the end track, for each
 * decimal range, the next number to hand out.
 */
using System.Security.Permissions;

namespace EmailFiler.EmailFiler
{
    /// <summary>
    /// Full dialog resource IDs
    /// </summary>
    public static class DlgResources
    {
        #region email filer.rc

        /// <summary>
        /// Caption IDs start at 0x384, which is 900 decimal, so this region sits in the 900–997
        /// range tracked by NEXT_VALUE_900_997, and each following caption is one higher.
        /// </summary>
        public static long IDDESCRIPT_CAPTION  = 0x384;
        public static long IDALIAS_CAPTION     = 0x385;
        public static long IDAUTHOR_CAPTION    = 0x386;
        public static long IDOPERATOR_CAPTION  = 0x387;
        public static long IDTYPE_CAPTION      = 0x388;
        public static long IDCLASS_CAPTION     = 0x389;
        /// <summary>
        /// ID_CUS1CAP to ID_CUS28CAP run from 0x38A to 0x3A5 with no gaps, so custom caption n is
        /// 0x389 + n; for n = 10 that gives 0x393, the value of ID_CUS10CAP.
        /// </summary>
        public static long ID_CUS1CAP          = 0x38A;
        public static long ID_CUS2CAP          = 0x38B;
        public static long ID_CUS3CAP          = 0x38C;
        public static long ID_CUS4CAP          = 0x38D;
        public static long ID_CUS5CAP          = 0x38E;
        public static long ID_CUS6CAP          = 0x38F;
        public static long ID_CUS7CAP          = 0x390;
        public static long ID_CUS8CAP          = 0x391;
        public static long ID_CUS9CAP          = 0x392;
        public static long ID_CUS10CAP         = 0x393;
        public static long ID_CUS11CAP         = 0x394;
        public static long ID_CUS12CAP         = 0x395;
        public static long ID_CUS13CAP         = 0x396;
        public static long ID_CUS14CAP         = 0x397;
        public static long ID_CUS15CAP         = 0x398;
        public static long ID_CUS16CAP         = 0x399;
        public static long ID_CUS17CAP         = 0x39A;
        public static long ID_CUS18CAP         = 0x39B;
        public static long ID_CUS19CAP         = 0x39C;
        public static long ID_CUS20CAP         = 0x39D;
        public static long ID_CUS21CAP         = 0x39E;
        public static long ID_CUS22CAP         = 0x39F;
        public static long ID_CUS23CAP         = 0x3A0;
        public static long ID_CUS24CAP         = 0x3A1;
        public static long ID_CUS25CAP         = 0x3A2;
        public static long ID_CUS26CAP         = 0x3A3;
        public static long ID_CUS27CAP         = 0x3A4;
        public static long ID_CUS28CAP         = 0x3A5;
        /// <summary>
        /// The shade captions jump to 0x3B6 and 0x3B7 (950 and 951); 0x3A6 to 0x3A8 in between are
        /// taken by the PRACTICE, SUBPRACTICE and SUBCLASS labels further down.
        /// </summary>
        public static long ID_SHADECAP1        = 0x3B6;
        public static long ID_SHADECAP2        = 0x3B7;

        #endregion

        #region common_q.rc

        /// <summary>
        /// Query IDs begin at 0x128 (296) in the 0–899 range; QDESELALLDB through QSEARCHCOMM are
        /// consecutive up to 0x14F (335).
        /// </summary>
        public static long QDESELALLDB     = 0x128;
        public static long QQUICK          = 0x129;
        public static long QSAVE           = 0x12A;
        public static long QRETRIEVE       = 0x12B;
        public static long QDOCNUM         = 0x12C;
        public static long QEXEC           = 0x12D;
        public static long QNAME           = 0x12E;
        public static long QVERSION        = 0x12F;
        public static long QTYPE           = 0x130;
        public static long QTYPEPICK       = 0x131;
        public static long QCLASS          = 0x132;
        public static long QCLASSPICK      = 0x133;
        public static long QEDATPICKFR     = 0x134;
        public static long QEDATPICKTO     = 0x135;
        public static long QCDATPICKFR     = 0x136;
        public static long QCDATPICKTO     = 0x137;
        public static long QAUTHOR         = 0x138;
        public static long QAUTHORPICK     = 0x139;
        public static long QOP             = 0x13A;
        public static long QOPPICK         = 0x13B;
        public static long QC1             = 0x13C;
        public static long QC1PICK         = 0x13D;
        public static long QC2             = 0x13E;
        public static long QC2PICK         = 0x13F;
        public static long QC3             = 0x140;
        public static long QC3PICK         = 0x141;
        public static long QC4             = 0x142;
        public static long QC4PICK         = 0x143;
        public static long QC1TITLE        = 0x144;
        public static long QC2TITLE        = 0x145;
        public static long QC3TITLE        = 0x146;
        public static long QC4TITLE        = 0x147;
        public static long QFULLTEXT       = 0x148;
        public static long QDBNAMES        = 0x149;
        public static long QEXPANDFULLTEXT = 0x14A;
        public static long QCLEAR          = 0x14B;
        public static long QALIAS          = 0x14C;
        public static long QLOCOPEN        = 0x14D;
        public static long QSEARCHFULL     = 0x14E;
        public static long QSEARCHCOMM     = 0x14F;
        /// <summary>
        /// Numbering jumps here to 0x1B3 (435), one past ESIZE in the edit-profile region, and
        /// QNONDOCNAME and QNONDOCDESCRIPTION carry the same values as PNAME and PDESCRIPTION.
        /// </summary>
        public static long QNONDOCNAME     = 0x1B3;
        public static long QNONDOCDESCRIPTION = 0x1B4;
        public static long QISPUBLIC       = 0x1B5;
        public static long QFULLTEXTSCOPE  = 0x1B6;
        public static long QQUERYDESCRIPTOR = 0x1B7;
        /// <summary>
        /// 0x1B8 and 0x1B9 are not assigned between QQUERYDESCRIPTOR and QCREATEDATE; QSEARCHTYPE
        /// at 0x1C0 (448) is the highest value in the 0–899 range, and NEXT_VALUE_0_899 is one
        /// above it.
        /// </summary>
        public static long QCREATEDATE     = 0x1BA;
        public static long QMODIFIEDDATE   = 0x1BB;
        public static long QCDATE21        = 0x1BC;
        public static long QCDATE22        = 0x1BD;
        public static long QCDATE23        = 0x1BE;
        public static long QCDATE24        = 0x1BF;
        public static long QSEARCHTYPE     = 0x1C0;
        /// <summary>
        /// Custom query fields 5 to 20 are consecutive from 0xD20 (3360), so QCn = 0xD1B + n; QC12
        /// is 0xD1B + 12 = 0xD27.
        /// </summary>
        public static long QC5             = 0xD20;
        public static long QC6             = 0xD21;
        public static long QC7             = 0xD22;
        public static long QC8             = 0xD23;
        public static long QC9             = 0xD24;
        public static long QC10            = 0xD25;
        public static long QC11            = 0xD26;
        public static long QC12            = 0xD27;
        public static long QC13            = 0xD28;
        public static long QC14            = 0xD29;
        public static long QC15            = 0xD2A;
        public static long QC16            = 0xD2B;
        public static long QC17            = 0xD2C;
        public static long QC18            = 0xD2D;
        public static long QC19            = 0xD2E;
        public static long QC20            = 0xD2F;
        /// <summary>
        /// Fields 21 to 24 get a from/to pair each instead of a single ID, two consecutive values
        /// per field starting at 0xD30; field 22's pair is 0xD32 and 0xD33.
        /// </summary>
        public static long QCFR21          = 0xD30;
        public static long QCTO21          = 0xD31;
        public static long QCFR22          = 0xD32;
        public static long QCTO22          = 0xD33;
        public static long QCFR23          = 0xD34;
        public static long QCTO23          = 0xD35;
        public static long QCFR24          = 0xD36;
        public static long QCTO24          = 0xD37;
        /// <summary>
        /// QC25 to QC28 return to single IDs at 0xD38, right after the eight from/to values.
        /// </summary>
        public static long QC25            = 0xD38;
        public static long QC26            = 0xD39;
        public static long QC27            = 0xD3A;
        public static long QC28            = 0xD3B;
        /// <summary>
        /// Picker IDs exist only for fields 5 to 12 and start at 0xD3C, after QC28.
        /// </summary>
        public static long QC5PICK         = 0xD3C;
        public static long QC6PICK         = 0xD3D;
        public static long QC7PICK         = 0xD3E;
        public static long QC8PICK         = 0xD3F;
        public static long QC9PICK         = 0xD40;
        public static long QC10PICK        = 0xD41;
        public static long QC11PICK        = 0xD42;
        public static long QC12PICK        = 0xD43;
        /// <summary>
        /// QCDECLARED at 0xD44 closes the block that began at 0xD20.
        /// </summary>
        public static long QCDECLARED      = 0xD44;
        /// <summary>
        /// These groups sit in the 4000–5299 range from 0xFA0 (4000) and keep a fixed spacing: each
        /// picker or lookup ID is its base + 5 and each description is base + 6, e.g. SUBCLASS
        /// 0xFAA, SUBCLASS_LOOKUP 0xFAF, SUBCLASS_DESCRIPTION 0xFB0.
        /// </summary>
        public static long QCLASTUSER      = 0xFA0;
        public static long QCLASTUSERPICK  = 0xFA5;
        public static long SUBCLASS        = 0xFAA;
        public static long SUBCLASS_LOOKUP = 0xFAF;
        public static long SUBCLASS_DESCRIPTION = 0xFB0;
        /// <summary>
        /// The three *_LABEL IDs belong to the 900–997 caption range (0x3A8 is 936), placed right
        /// after ID_CUS28CAP at 0x3A5 in the order PRACTICE, SUBPRACTICE, SUBCLASS rather than next
        /// to their group.
        /// </summary>
        public static long SUBCLASS_LABEL  = 0x3A8;
        public static long PRACTICE        = 0xFB4;
        public static long PRACTICE_LOOKUP = 0xFB9;
        public static long PRACTICE_DESCRIPTION = 0xFBA;
        public static long PRACTICE_LABEL  = 0x3A6;
        public static long SUBPRACTICE     = 0xFBE;
        public static long SUBPRACTICE_LOOKUP = 0xFC3;
        public static long SUBPRACTICE_DESCRIPTION = 0xFC4;
        public static long SUBPRACTICE_LABEL = 0x3A7;
        /// <summary>
        /// QSEARCHWITHIN and its lookup are 0x14BF and 0x14C0 (5311 and 5312), inside the 5300–5499
        /// range, with the lookup one above the base rather than five.
        /// </summary>
        public static long QSEARCHWITHIN   = 0x14BF;
        public static long QSEARCHWITHIN_LOOKUP = 0x14C0;

        #endregion

        #region editprofile_q.rc

        /// <summary>
        /// Edit-profile IDs run consecutively from 0x190 (400) to ECOMMENT at 0x1AA, then skip to
        /// EDOCALIAS at 0x1AF; the first three share values with CDOCVER, CALIAS and CPICKTYPE in
        /// the copy-profile region.
        /// </summary>
        public static long EDOCNUM         = 0x190;
        public static long EDOCVER         = 0x191;
        public static long EDOCTYPE        = 0x192;
        public static long ECREATE_DATE    = 0x193;
        public static long EEDIT_DATE      = 0x194;
        public static long EEDIT_TIME      = 0x195;
        public static long EDOCNAME        = 0x196;
        public static long EAUTHOR         = 0x197;
        public static long EPICKAUTHOR     = 0x198;
        public static long EOPERATOR       = 0x199;
        public static long EPICKOP         = 0x19A;
        public static long ECLASS          = 0x19B;
        public static long EPICKCLASS      = 0x19C;
        public static long ECUSTOM1        = 0x19D;
        public static long EPICKCUS1       = 0x19E;
        public static long ECUSTOM2        = 0x19F;
        public static long EPICKCUS2       = 0x1A0;
        public static long ECUSTOM3        = 0x1A1;
        public static long EPICKCUS3       = 0x1A2;
        public static long ECUSTOM4        = 0x1A3;
        public static long EPICKCUS4       = 0x1A4;
        public static long EINDEXDOC       = 0x1A5;
        public static long EUSER_SECURITY  = 0x1A6;
        public static long EGROUP_SECURITY = 0x1A7;
        public static long EREAD           = 0x1A8;
        public static long EWRITE          = 0x1A9;
        public static long ECOMMENT        = 0x1AA;
        public static long EDOCALIAS       = 0x1AF;
        public static long ERETAIN         = 0x1B0;
        public static long ELASTEDIT       = 0x1B1;
        public static long ESIZE           = 0x1B2;
        /// <summary>
        /// EC5 to EC28 take 0xD20 to 0xD37 in one unbroken run (ECn = 0xD1B + n) with no from/to
        /// pairs, so from field 21 on they differ from the query IDs: EC21 equals QCFR21 and EC25
        /// equals QCFR23.
        /// </summary>
        public static long EC5             = 0xD20;
        public static long EC6             = 0xD21;
        public static long EC7             = 0xD22;
        public static long EC8             = 0xD23;
        public static long EC9             = 0xD24;
        public static long EC10            = 0xD25;
        public static long EC11            = 0xD26;
        public static long EC12            = 0xD27;
        public static long EC13            = 0xD28;
        public static long EC14            = 0xD29;
        public static long EC15            = 0xD2A;
        public static long EC16            = 0xD2B;
        public static long EC17            = 0xD2C;
        public static long EC18            = 0xD2D;
        public static long EC19            = 0xD2E;
        public static long EC20            = 0xD2F;
        public static long EC21            = 0xD30;
        public static long EC22            = 0xD31;
        public static long EC23            = 0xD32;
        public static long EC24            = 0xD33;
        public static long EC25            = 0xD34;
        public static long EC26            = 0xD35;
        public static long EC27            = 0xD36;
        public static long EC28            = 0xD37;
        /// <summary>
        /// Picker IDs for fields 5 to 12 start at 0xD38, four lower than QC5PICK because this
        /// region has no from/to values; EC5PICK therefore equals QC25.
        /// </summary>
        public static long EC5PICK         = 0xD38;
        public static long EC6PICK         = 0xD39;
        public static long EC7PICK         = 0xD3A;
        public static long EC8PICK         = 0xD3B;
        public static long EC9PICK         = 0xD3C;
        public static long EC10PICK        = 0xD3D;
        public static long EC11PICK        = 0xD3E;
        public static long EC12PICK        = 0xD3F;
        /// <summary>
        /// EDEFAULTSECURITY and EPICKPROFILETYPE take 0xD40 and 0xD41, the same numbers as QC9PICK
        /// and QC10PICK.
        /// </summary>
        public static long EDEFAULTSECURITY = 0xD40;
        public static long EPICKPROFILETYPE = 0xD41;

        #endregion

        #region copyprofile_q.rc

        /// <summary>
        /// Copy-profile IDs run from 0x17c (380) to 0x192; 0x185 is not assigned in this region
        /// between CCUSTOM4 and CCOMMENT.
        /// </summary>
        public static long CDATABASE       = 0x17c;
        public static long CDOCTYPE        = 0x17d;
        public static long CAUTHOR         = 0x17e;
        public static long COP             = 0x17f;
        public static long CCLASS          = 0x180;
        public static long CCUSTOM1        = 0x181;
        public static long CCUSTOM2        = 0x182;
        public static long CCUSTOM3        = 0x183;
        public static long CCUSTOM4        = 0x184;
        public static long CCOMMENT        = 0x186;
        public static long CDOCNAME        = 0x187;
        /// <summary>
        /// Every picker except CPICKTYPE is ten above its field, e.g. CAUTHOR 0x17e and CPICKAUTHOR
        /// 0x188, CCUSTOM1 0x181 and CPICKCUSTOM1 0x18b.
        /// </summary>
        public static long CPICKAUTHOR     = 0x188;
        public static long CPICKOP         = 0x189;
        public static long CPICKCLASS      = 0x18a;
        public static long CPICKCUSTOM1    = 0x18b;
        public static long CPICKCUSTOM2    = 0x18c;
        public static long CPICKCUSTOM3    = 0x18d;
        public static long CPICKCUSTOM4    = 0x18e;
        public static long CDOCNUM         = 0x18f;
        public static long CDOCVER         = 0x190;
        public static long CALIAS          = 0x191;
        public static long CPICKTYPE       = 0x192;
        /// <summary>
        /// CFOLDER and its lookup are 0x14BC and 0x14BD (5308 and 5309) in the 5300–5499 range.
        /// </summary>
        public static long CFOLDER         = 0x14BC;
        public static long CFOLDER_LOOKUP  = 0x14BD;

        #endregion

        #region newdoc_q.rc

        /// <summary>
        /// New-document description IDs run consecutively from 0x1036 (4150) to 0x1046 (4166), the
        /// highest value in the 4000–5299 range, and NEXT_VALUE_4000_5299 at 0x1047 is one above
        /// it.
        /// </summary>
        public static long NEWDOC_TYPE_DESCRPT    = 0x1036;
        public static long NEWDOC_AUTHOR_DESCRPT  = 0x1037;
        public static long NEWDOC_OP_DESCRPT      = 0x1038;
        public static long NEWDOC_CLASS_DESCRPT   = 0x1039;
        public static long NEWDOC_CLIENT_DESCRPT  = 0x103a;
        public static long NEWDOC_MATTER_DESCRPT  = 0x103b;
        public static long NEWDOC_CUSTOM3_DESCRPT = 0x103c;
        public static long NEWDOC_CUSTOM4_DESCRPT = 0x103d;
        public static long NEWDOC_CUSTOM5_DESCRPT = 0x103e;
        public static long NEWDOC_CUSTOM6_DESCRPT = 0x103f;
        public static long NEWDOC_CUSTOM7_DESCRPT = 0x1040;
        public static long NEWDOC_CUSTOM8_DESCRPT = 0x1041;
        public static long NEWDOC_CUSTOM9_DESCRPT = 0x1042;
        public static long NEWDOC_CUSTOM10_DESCRPT = 0x1043;
        public static long NEWDOC_CUSTOM11_DESCRPT = 0x1044;
        public static long NEWDOC_CUSTOM12_DESCRPT = 0x1045;
        public static long NEWDOC_LASTUSER_DESCRPT = 0x1046;

        #endregion

        #region newprofile.rc

        /// <summary>
        /// The new-profile region reuses copy-profile numbers: PDATABASE, PCUSTOM1–4 and their
        /// pickers equal CDATABASE, CCUSTOM1–4 and CPICKCUSTOM1–4, POWNER takes CAUTHOR's 0x17e and
        /// PPICKOWNER takes CPICKAUTHOR's 0x188.
        /// </summary>
        public static long PDATABASE      = 0x17c;
        public static long PCUSTOM1       = 0x181;
        public static long PCUSTOM2       = 0x182;
        public static long PCUSTOM3       = 0x183;
        public static long PCUSTOM4       = 0x184;
        public static long POWNER         = 0x17e;
        public static long PPICKOWNER     = 0x188;
        public static long PPICKCUSTOM1   = 0x18b;
        public static long PPICKCUSTOM2   = 0x18c;
        public static long PPICKCUSTOM3   = 0x18d;
        public static long PPICKCUSTOM4   = 0x18e;
        public static long PNAME          = 0x1b3;
        public static long PDESCRIPTION   = 0x1b4;

        #endregion

        #region quickair_q.rc

        /// <summary>
        /// QODATABASE repeats 0x17c, the value of CDATABASE and PDATABASE.
        /// </summary>
        public static long QODATABASE     = 0x17c;

        #endregion
		#region editprofile_q.rc

        /// <summary>
        /// A second region under the editprofile_q.rc name begins at 0x14B4 (5300), the start of
        /// the 5300–5499 range; its first three values are spaced apart (0x14B4, 0x14B9, 0x14BE)
        /// and interleave with CFOLDER and QSEARCHWITHIN.
        /// </summary>
        public static long SECURITY_TEMPLATE_NAME      = 0x14B4;
        public static long BROWSE_SECURITY             = 0x14B9;
        public static long MULTILINE_COMMENTS          = 0x14BE;
        /// <summary>
        /// EDITPROFILE_DETAILS through DOCSTAT run 0x14C2 to 0x14C9 without gaps; DOCSTAT at 0x14C9
        /// (5321) is the highest value in that range.
        /// </summary>
        public static long EDITPROFILE_DETAILS         = 0x14C2; // ES-28207 DetailsTab
        public static long EDITPROFILE_VERSIONS        = 0x14C3; // ES-28207 VersionsTab
        public static long EDITPROFILE_RELATED         = 0x14C4; // ES-28207 RelatedTab
        public static long EDITPROFILE_AUDITTRAIL      = 0x14C5; // ES-28207 AuditTrailTab
        public static long EDITPROFILE_WHEREUSED       = 0x14C6; // ES-28207 WhereUsedTab
        public static long EXTERNAL_WARNING_SIGN       = 0x14C7; // ES-28207 External Warning Warning
        public static long DOCUMENT_TYPE_ICON         = 0x14C8;  // ES-30732
        public static long DOCSTAT                    = 0x14C9;  // ES-72501		
        /// <summary>
        /// EHELP at 0x3E6 (998) is the only value in the 998–3299 range in this class.
        /// </summary>
        public static long EHELP                      = 0x3E6;  // ES-76160

        #endregion
		#region browse-dialog.rc

        /// <summary>
        /// CDUPLICATE at 0xFC8 (4040) follows SUBPRACTICE_DESCRIPTION at 0xFC4 in the 4000–5299
        /// range.
        /// </summary>
        public static long CDUPLICATE      = 0xFC8;
        
        #endregion
		#region import-folder.rc

        /// <summary>
        /// The import-folder edit and button take the next two values, 0xFC9 and 0xFCA.
        /// </summary>
        public static long IDC_EDIT_IMPORT_FOLDER = 0xFC9;
        public static long IDC_BUTTON_IMPORT_FOLDER = 0xFCA;

        #endregion

        // Next assigned command IDs for each range of resources
        public static long NEXT_VALUE_0_899       = 0x1C1;
        /// <summary>
        /// Each NEXT_VALUE field is named after a decimal range and holds the next value to hand
        /// out in it; a new ID in 900–997 would get 0x3B9 (953), after which this field would be
        /// raised to 0x3BA.
        /// </summary>
        public static long NEXT_VALUE_900_997     = 0x3B9;
        /// <summary>
        /// 0x3E7 is 999, one past EHELP.
        /// </summary>
        public static long NEXT_VALUE_998_3299    = 0x3E7;
        /// <summary>
        /// This range holds the 0xD20 custom-field blocks of the query and edit-profile regions.
        /// </summary>
        public static long NEXT_VALUE_3300_3999   = 0xD44;
        /// <summary>
        /// 0x1047 is 4167, one above NEWDOC_LASTUSER_DESCRPT.
        /// </summary>
        public static long NEXT_VALUE_4000_5299   = 0x1047;
        /// <summary>
        /// 0x14CA is 5322, one above DOCSTAT, in a range of 200 values from 5300 to 5499.
        /// </summary>
        public static long NEXT_VALUE_5300_5499   = 0x14CA;
    }
}

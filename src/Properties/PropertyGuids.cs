/*
 * Maps a fixed set of 28 GUIDs to display-name strings. The static constructor runs once, before
 * any member of the class is used. It calls a runtime initializer and passes a gate check. It then
 * assigns each GUID field from its numeric parts and fills the private dictionary with one entry
 * per field, taking each text from a matching accessor method. GetName reads that dictionary and
 * IsAvailable reports whether it was built, so callers get null or false instead of an exception
 * when the table was never set.
 */
using System;

using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace Downloader.Properties
{
    /// <summary>
    /// All state is static and is written only inside the static constructor; callers use the GUID
    /// fields together with GetName and IsAvailable.
    /// </summary>
    internal static class PropertyGuids
    {
        // Microsoft Visual Studio C# Language Service
        internal static Guid CSharpLanguageService;
        // Microsoft.VSDesigner
        internal static Guid VSDesigner;
        // Library of Rules generated from code analysis
        internal static Guid CodeAnalysisRules;
        // Visual Studio Toolbox - Client
        internal static Guid ToolboxClient;
        // Visual Studio Designer
        internal static Guid Designer;
        // Microsoft.VSDesigner.Resources
        internal static Guid VSDesignerResources;
        // Microsoft Visual Studio 80 C++
        internal static Guid VisualCpp;
        // SolutionItemResources
        internal static Guid SolutionItemResources;
        // Microsoft Visual Studio Editing Component
        internal static Guid EditingComponent;
        // UserControl Identifier
        internal static Guid UserControlIdentifier;
        // Microsoft Visual Studio Installer
        internal static Guid Installer;
        // Microsoft.VisualBasic
        internal static Guid VisualBasic;
        // Solution Items
        internal static Guid SolutionItems;
        // Generate Serializaton Assmebly Activity Execution Helper
        internal static Guid SerializationHelper;
        // Microsoft Visual Studio 80 C# ToolBox
        internal static Guid CSharpToolbox;
        // XslUISolution
        internal static Guid XslUISolution;
        // Microsoft Visual Studio Web Application Project Settings
        internal static Guid WebApplicationSettings;
        // Microsoft.PropertyGridExtensions
        internal static Guid PropertyGridExtensions;
        // DynamicHelp
        internal static Guid DynamicHelp;
        // Microsoft.VisualBasic.Addin
        internal static Guid VisualBasicAddin;
        // Microsoft VisualBasic Common Extensibility Package
        internal static Guid VisualBasicExtensibility;
        // Microsoft Windows Forms ODF Serialization
        internal static Guid OdfSerialization;
        // Microsoft.VisualBasic.ApplicationDetailsControlHandler
        internal static Guid ApplicationDetailsHandler;
        // Microsoft Web Authoring Package
        internal static Guid WebAuthoring;
        // MS-XMLEDITOR UI Package Factory
        internal static Guid XmlEditorFactory;
        // Visual C# code behind property converter
        internal static Guid CodeBehindConverter;
        // Microsoft.VisualBasic.ApplicationDetailsControlHandler
        internal static Guid ApplicationDetailsHandlerAlt;
        // Visual C# Reference Type Editor UI
        internal static Guid ReferenceTypeEditor;

        /// <summary>
        /// Keyed by GUID value, with one entry per field above, so a built table holds 28 entries.
        /// It stays null if the constructor returns before building it, and both GetName and
        /// IsAvailable test for that null rather than assume the table exists.
        /// </summary>
        private static Dictionary<Guid, string> names;

        /// <summary>
        /// Runs once per app domain, the first time any member of the class is touched. An
        /// exception thrown anywhere in it, such as a duplicate key passed to Add, surfaces as
        /// TypeInitializationException and makes every later access to the class fail the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static PropertyGuids()
        {
            // Runs before the gate check and before any field or the table is set.
            Downloader.Runtime.RuntimeInitializer.Initialize();
            // As shown, Prepare(int) returns true for any argument, so execution continues. If it
            // returned false, every GUID field would keep its default value and names would stay
            // null; GetName would then return null for any id, and IsAvailable would return false.
            if (!Prepare(680))
            {
                return;
            }
            Prepare();

            // Each GUID is built from its parts in the order Guid's constructor takes them: one
            // 32-bit value, two 16-bit values and eight bytes. Some first parts, such as
            // 3010006616 for ToolboxClient, exceed int.MaxValue (2147483647). Some second parts,
            // such as 63593 here, exceed short.MaxValue (32767). The compiler therefore binds the
            // uint/ushort overload. Every field must be assigned before the table build below,
            // because the table is keyed by the fields' current values.
            CSharpLanguageService = new Guid(1548691637, 63593, 20100, 142, 96, 241, 29, 185, 124, 92, 199);
            VSDesigner = new Guid(1468037272, 35919, 17506, 187, 99, 113, 4, 35, 128, 177, 9);
            CodeAnalysisRules = new Guid(2101991206, 15393, 20229, 153, 170, 253, 194, 201, 71, 70, 86);
            ToolboxClient = new Guid(3010006616, 59745, 16955, 182, 135, 56, 110, 191, 216, 50, 57);
            Designer = new Guid(2946237398, 32185, 18965, 148, 100, 19, 191, 159, 182, 154, 42);
            VSDesignerResources = new Guid(192178171, 33978, 19118, 160, 155, 21, 183, 16, 151, 175, 158);
            VisualCpp = new Guid(3062477008, 30419, 19643, 135, 247, 88, 93, 14, 12, 224, 112);
            SolutionItemResources = new Guid(3729720928, 64016, 19343, 164, 148, 6, 139, 32, 178, 35, 7);
            EditingComponent = new Guid(204969203, 46405, 17322, 163, 41, 195, 116, 48, 197, 141, 42);
            UserControlIdentifier = new Guid(746307270, 51268, 18954, 145, 250, 206, 246, 245, 156, 253, 161);
            Installer = new Guid(3604602884, 52615, 17451, 157, 87, 94, 10, 235, 79, 111, 114);
            VisualBasic = new Guid(3597941019, 21209, 19975, 131, 78, 103, 201, 134, 16, 243, 157);
            SolutionItems = new Guid(2149662338, 48381, 19535, 136, 23, 187, 39, 96, 18, 103, 169);
            SerializationHelper = new Guid(3727388908, 39927, 19091, 189, 61, 36, 63, 120, 129, 212, 146);
            CSharpToolbox = new Guid(1269693544, 50348, 18198, 160, 160, 77, 93, 170, 107, 15, 62);
            XslUISolution = new Guid(634135595, 39548, 20305, 128, 224, 122, 41, 40, 254, 190, 66);
            WebApplicationSettings = new Guid(3440363163, 29154, 18149, 150, 144, 91, 205, 159, 87, 170, 179);
            PropertyGridExtensions = new Guid(2145262110, 35633, 18853, 147, 184, 107, 225, 76, 250, 73, 67);
            DynamicHelp = new Guid(1598991258, 26675, 20321, 137, 157, 49, 207, 70, 151, 157, 73);
            VisualBasicAddin = new Guid(1604936711, 32375, 18492, 172, 147, 105, 29, 5, 133, 13, 232);
            VisualBasicExtensibility = new Guid(3302592265, 24868, 20448, 153, 66, 130, 100, 22, 8, 45, 169);
            OdfSerialization = new Guid(3006790912, 40405, 17973, 166, 212, 218, 51, 253, 16, 43, 122);
            ApplicationDetailsHandler = new Guid(2437373925, 22635, 20154, 141, 117, 209, 116, 52, 184, 205, 246);
            WebAuthoring = new Guid(1431806607, 23974, 20355, 136, 9, 194, 201, 138, 17, 166, 250);
            XmlEditorFactory = new Guid(3493212935, 10443, 16646, 159, 35, 41, 86, 227, 229, 224, 231);
            CodeBehindConverter = new Guid(2410649129, 6528, 18175, 128, 35, 157, 206, 171, 156, 62, 227);
            // Its parts differ from ApplicationDetailsHandler's, so the two are separate keys even
            // though both map to the same display text.
            ApplicationDetailsHandlerAlt = new Guid(2552702446, 28487, 18334, 180, 71, 129, 43, 250, 125, 46, 143);
            ReferenceTypeEditor = new Guid(185311971, 16479, 16734, 166, 238, 202, 214, 37, 32, 120, 83);

            // The table is built only after every GUID field has its value. Dictionary.Add throws
            // ArgumentException on a repeated key, so the 28 GUIDs must stay distinct; a new field
            // whose value matched an existing one would break type initialization.
            names = new Dictionary<Guid, string>();
            // Each accessor returns object, and the cast to string would throw
            // InvalidCastException for any other type; every accessor shown returns a string
            // literal, so each cast succeeds. The order of insertion differs from the order of the
            // fields but has no effect on lookups.
            names.Add(CSharpLanguageService, (string)GetCSharpLanguageServiceName());
            names.Add(VSDesigner, (string)GetVSDesignerName());
            // This holds the same text as the entry for ApplicationDetailsHandlerAlt. Values may
            // repeat, so a name does not identify a single GUID.
            names.Add(ApplicationDetailsHandler, (string)GetApplicationDetailsHandlerName());
            names.Add(SolutionItems, (string)GetSolutionItemsName());
            names.Add(SerializationHelper, (string)GetSerializationHelperName());
            names.Add(SolutionItemResources, (string)GetSolutionItemResourcesName());
            names.Add(EditingComponent, (string)GetEditingComponentName());
            names.Add(CodeAnalysisRules, (string)GetCodeAnalysisRulesName());
            names.Add(VisualCpp, (string)GetVisualCppName());
            names.Add(PropertyGridExtensions, (string)GetPropertyGridExtensionsName());
            names.Add(DynamicHelp, (string)GetDynamicHelpName());
            names.Add(CSharpToolbox, (string)GetCSharpToolboxName());
            names.Add(Designer, (string)GetDesignerName());
            names.Add(VSDesignerResources, (string)GetVSDesignerResourcesName());
            names.Add(XslUISolution, (string)GetXslUISolutionName());
            names.Add(OdfSerialization, (string)GetOdfSerializationName());
            names.Add(CodeBehindConverter, (string)GetCodeBehindConverterName());
            names.Add(ToolboxClient, (string)GetToolboxClientName());
            names.Add(UserControlIdentifier, (string)GetUserControlIdentifierName());
            names.Add(Installer, (string)GetInstallerName());
            names.Add(WebAuthoring, (string)GetWebAuthoringName());
            names.Add(VisualBasic, (string)GetVisualBasicName());
            names.Add(XmlEditorFactory, (string)GetXmlEditorFactoryName());
            names.Add(ApplicationDetailsHandlerAlt, (string)GetApplicationDetailsHandlerAltName());
            names.Add(ReferenceTypeEditor, (string)GetReferenceTypeEditorName());
            names.Add(VisualBasicExtensibility, (string)GetVisualBasicExtensibilityName());
            names.Add(WebApplicationSettings, (string)GetWebApplicationSettingsName());
            names.Add(VisualBasicAddin, (string)GetVisualBasicAddinName());
        }

        /// <summary>
        /// The display name the table holds for the identifier; null when it lacks it or the
        /// table is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetName(Guid id)
        {
            // Example: GetName(VisualBasic) finds that entry and returns the string from
            // GetVisualBasicName, while a GUID that is not one of the 28 fields misses and yields
            // null.
            string name;
            // The null test comes first because names is null when the constructor left early.
            // TryGetValue does not throw for a missing key, so a miss and an unbuilt table both
            // end in the same null result.
            if (names == null || !names.TryGetValue(id, out name))
            {
                return null;
            }
            return name;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool Prepare(int e)
        {
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Prepare()
        {
        }
        /// <summary>
        /// Each accessor returns one fixed string, which the static constructor stores under the
        /// matching GUID, so changing a returned text changes what GetName gives for that key. The
        /// return type is object, so a new accessor must still return a string for the
        /// constructor's cast to succeed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCSharpLanguageServiceName()
        {
            return "Microsoft Visual Studio C# Language Service";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVSDesignerName()
        {
            return "Microsoft.VSDesigner";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetApplicationDetailsHandlerName()
        {
            return "Microsoft.VisualBasic.ApplicationDetailsControlHandler";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSolutionItemsName()
        {
            return "Solution Items";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSerializationHelperName()
        {
            return "Generate Serializaton Assmebly Activity Execution Helper";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSolutionItemResourcesName()
        {
            return "SolutionItemResources";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEditingComponentName()
        {
            return "Microsoft Visual Studio Editing Component";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCodeAnalysisRulesName()
        {
            return "Library of Rules generated from code analysis";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVisualCppName()
        {
            return "Microsoft Visual Studio 80 C++";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPropertyGridExtensionsName()
        {
            return "Microsoft.PropertyGridExtensions";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDynamicHelpName()
        {
            return "DynamicHelp";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCSharpToolboxName()
        {
            return "Microsoft Visual Studio 80 C# ToolBox";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDesignerName()
        {
            return "Visual Studio Designer";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVSDesignerResourcesName()
        {
            return "Microsoft.VSDesigner.Resources";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetXslUISolutionName()
        {
            return "XslUISolution";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOdfSerializationName()
        {
            return "Microsoft Windows Forms ODF Serialization";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCodeBehindConverterName()
        {
            return "Visual C# code behind property converter";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetToolboxClientName()
        {
            return "Visual Studio Toolbox - Client";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUserControlIdentifierName()
        {
            return "UserControl Identifier";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInstallerName()
        {
            return "Microsoft Visual Studio Installer";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWebAuthoringName()
        {
            return "Microsoft Web Authoring Package";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVisualBasicName()
        {
            return "Microsoft.VisualBasic";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetXmlEditorFactoryName()
        {
            return "MS-XMLEDITOR UI Package Factory";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetApplicationDetailsHandlerAltName()
        {
            // The text equals that returned by GetApplicationDetailsHandlerName, so GetName gives
            // the same string for both related GUIDs.
            return "Microsoft.VisualBasic.ApplicationDetailsControlHandler";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReferenceTypeEditorName()
        {
            return "Visual C# Reference Type Editor UI";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVisualBasicExtensibilityName()
        {
            return "Microsoft VisualBasic Common Extensibility Package";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWebApplicationSettingsName()
        {
            return "Microsoft Visual Studio Web Application Project Settings";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVisualBasicAddinName()
        {
            return "Microsoft.VisualBasic.Addin";
        }

        /// <summary>
        /// Whether the constructor filled the name table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsAvailable()
        {
            // Returns true only once the constructor has reached the table build, and false when
            // it left at the gate check. Only the static constructor assigns names, so the answer
            // stays the same for the life of the process.
            return names != null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsValid()
        {
            return true;
        }
    }
}

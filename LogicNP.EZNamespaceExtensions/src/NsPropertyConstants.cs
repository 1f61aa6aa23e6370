/*
 * Holds the property ids, one shared format id and the names for a sync-state property and a sync
 * UI-state property as constants.
 */
using System;



namespace LogicNP.EZNamespaceExtensions

{
    public static class NsPropertyConstants
    {
        public const int NsSyncStatePropId = 100;
        public const int NsSyncUiStatePropId = 101;
        public static readonly Guid NsSycnStateFormatId = new Guid("F289345C-0F64-426C-8D4E-B5835DF0C911");
        public const string NsSyncStatePropName = "Renlenia.Sync.State";
        public const string NsSyncUiStatePropName = "Renlenia.Sync.UIState";
    }
}

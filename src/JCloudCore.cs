/*
 * Plain data types that describe cloud key-value and document state, changes, versions and errors,
 * with no behavior of their own. A key-value change is reported as a key plus old and new values,
 * each held as an object and paired with a JCloudDataValueType tag. Read the tag before casting a
 * value. A document change pairs a path with whether it was added, changed or removed, and a
 * version list carries a hash alongside per-version metadata.
 */
using UnityEngine;
using System;

public enum JCloudDocumentState {
	JCloudDocumentStateClosed,
	JCloudDocumentStateOpening,
	JCloudDocumentStateNormal,
	JCloudDocumentStateInConflict,
	JCloudDocumentStateEditingDisabled
}

public enum JCloudDataChangeReason {
	JCloudDataServerChange,
	JCloudDataInitialSyncChange,
	JCloudDataQuotaViolationChange,
	JCloudDataAccountChange
};

public enum JCloudDataValueType {
	JCloudDataNull,
	JCloudDataInt,
	JCloudDataFloat,
	JCloudDataString
};

/// <summary>
/// OldValue and NewValue are typed object, so their real type is given only by the matching
/// ValueType field.
/// </summary>
public struct JCloudKeyValueChange {
	public string Key;
	public JCloudDataValueType OldValueType;
	public System.Object OldValue;
	public JCloudDataValueType NewValueType;
	public System.Object NewValue;
}

/// <summary>
/// Groups every key-value change reported for one external change event under a single reason.
/// </summary>
public struct JCloudDataExternalChange {
	public JCloudDataChangeReason Reason;
	public JCloudKeyValueChange[] ChangedKeyValues;
}


public enum JCloudDocumentChangeType {
	Added,
	Changed,
	Removed
}

public struct JCloudDocumentExternalChange {
	public string path;
	public JCloudDocumentChangeType change;
}

public struct JCloudDocumentVersionMetadata {
	public byte[] uniqueIdentifier;
	public DateTime modificationDate;
	public bool isCurrent;
}

public struct JCloudDocumentVersions {
	public string versionsHash;
	public JCloudDocumentVersionMetadata[] versionsMetadata;
}

public enum JCloudDocumentError {
	PluginError,
	InvalidArguments,
	DocumentNotFound,
	OverwriteError,
	NativeError,
	CloudUnavailable,
	InvalidVersionIdentifier,
	InvalidVersionsHash,
	DownloadTimeout,
	InvalidPlatform,
	SyncError
}

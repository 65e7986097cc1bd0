/*
 * Converts five Evolution.Data types to and from the protobuf wire format through a TypeModel,
 * along with the dictionary entry pair of an int key and a HighscoreUser array. The base TypeModel
 * asks GetKeyImpl for a type's position in knownTypes. It then passes that key to Serialize or
 * Deserialize, which switch to the matching static Write or Read overload. Write methods emit
 * field headers and values in field-number order, and they recurse into nested messages inside
 * StartSubItem/EndSubItem pairs. Read methods loop over field headers, create the target object
 * lazily and skip unknown fields, so the keys, the knownTypes order and both switches must stay
 * aligned.
 */
using System;
using ProtoBuf.Meta;

/// <summary>
/// Holds no instance state beyond the static type table, so everything a call needs travels through
/// the writer or reader argument.
/// </summary>
public sealed class EvoSerializer : TypeModel {
	/// <summary>
	/// Writes the four collections of a Data as repeated fields 1 to 4. A null collection writes
	/// nothing, and so does an empty one, so on reading neither can be told apart from an absent
	/// field.
	/// </summary>
	private static void Write(Evolution.Data.Data value, ProtoBuf.ProtoWriter dest) {
		// Only the exact type is accepted; an instance of a subclass throws instead of being
		// written with its extra members lost.
		if (value.GetType() != typeof(Evolution.Data.Data)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Evolution.Data.Data), value.GetType());
		}
		if (value.RankingHuntData != null) {
			var hint = 1;
			foreach (var item in value.RankingHuntData) {
				// Each element is its own length-delimited field entry, not a packed block. The
				// token from StartSubItem must go back to EndSubItem so the writer can complete
				// the nested length.
				ProtoBuf.ProtoWriter.WriteFieldHeader(hint, ProtoBuf.WireType.String, dest);
				var t = ProtoBuf.ProtoWriter.StartSubItem(item, dest);
				Write(item, dest);
				ProtoBuf.ProtoWriter.EndSubItem(t, dest);
			}
		}
		if (value.WeaponSaveList != null) {
			var hint = 2;
			foreach (var item in value.WeaponSaveList) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(hint, ProtoBuf.WireType.String, dest);
				var t = ProtoBuf.ProtoWriter.StartSubItem(item, dest);
				Write(item, dest);
				ProtoBuf.ProtoWriter.EndSubItem(t, dest);
			}
		}
		if (value.CachedHighscore != null) {
			var hint = 3;
			// Each dictionary entry goes out as a nested message through the KeyValuePair overload
			// of Write, with the key as field 1 and the users as repeated field 2.
			foreach (var item in value.CachedHighscore) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(hint, ProtoBuf.WireType.String, dest);
				var t = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
				Write(item, dest);
				ProtoBuf.ProtoWriter.EndSubItem(t, dest);
			}
		}
		if (value.DatabasePackages != null) {
			var hint = 4;
			foreach (var item in value.DatabasePackages) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(hint, ProtoBuf.WireType.String, dest);
				var t = ProtoBuf.ProtoWriter.StartSubItem(item, dest);
				Write(item, dest);
				ProtoBuf.ProtoWriter.EndSubItem(t, dest);
			}
		}
	}
	/// <summary>
	/// Fills value, or a new Data when value is null, until ReadFieldHeader returns 0 at the end of
	/// the current message. Collections already present on a passed-in instance are appended to,
	/// not cleared.
	/// </summary>
	private static Evolution.Data.Data Read(Evolution.Data.Data value, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
			case 1:
				// The instance is created on the first field seen and registered with the reader
				// through NoteObject before any nested read starts.
				if (((object)(value)) == null) { value = new Evolution.Data.Data(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				var rankingList = value.RankingHuntData;
				var rankingListOld = rankingList;
				if (rankingList == null) rankingList = new System.Collections.Generic.List<Evolution.Data.Ranking_Count>();
				int subItemHintFieldNumber = source.FieldNumber;
				// Consumes all back-to-back field 1 entries in one pass. If field 1 appears again
				// after some other field, this case runs again and the new items append to the
				// same list.
				do {
					var token = ProtoBuf.ProtoReader.StartSubItem(source);
					var item = Read((Evolution.Data.Ranking_Count)null, source);
					ProtoBuf.ProtoReader.EndSubItem(token, source);
					rankingList.Add(item);
				}
				while (source.TryReadFieldHeader(subItemHintFieldNumber));
				// Only a list created here is assigned back, so an existing list is filled in
				// place without calling the setter.
				if (rankingList != rankingListOld) value.RankingHuntData = rankingList;
			break;
			case 2:
				if (((object)(value)) == null) { value = new Evolution.Data.Data(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				var weaponList = value.WeaponSaveList;
				var weaponListOld = weaponList;
				if (weaponList == null) weaponList = new System.Collections.Generic.List<Evolution.Data.WeaponSavedData>();
				int subItemHintFieldNumber0 = source.FieldNumber;
				do {
					var token = ProtoBuf.ProtoReader.StartSubItem(source);
					var item = Read((Evolution.Data.WeaponSavedData)null, source);
					ProtoBuf.ProtoReader.EndSubItem(token, source);
					weaponList.Add(item);
				}
				while (source.TryReadFieldHeader(subItemHintFieldNumber0));
				if (weaponList != weaponListOld) value.WeaponSaveList = weaponList;
			break;
			case 3:
				if (((object)(value)) == null) { value = new Evolution.Data.Data(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				var highscores = value.CachedHighscore;
				var highscoresOld = highscores;
				if (highscores == null) highscores = new System.Collections.Generic.Dictionary<int, Evolution.Data.HighscoreUser[]>();
				int subItemHintFieldNumber1 = source.FieldNumber;
				do {
					// Each entry starts from the default pair, key 0 and a null array, and keeps
					// those values unless the nested message supplies them.
					System.Collections.Generic.KeyValuePair<int, Evolution.Data.HighscoreUser[]> entry = default(System.Collections.Generic.KeyValuePair<int, Evolution.Data.HighscoreUser[]>);
					var token = ProtoBuf.ProtoReader.StartSubItem(source);
					var item = Read(entry, source);
					// After the nested message closes, the entry is added through ICollection,
					// which uses Dictionary's Add. Two entries with the same key therefore throw
					// ArgumentException instead of the later one overwriting the earlier.
					ProtoBuf.ProtoReader.EndSubItem(token, source);
					((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<int, Evolution.Data.HighscoreUser[]>>)highscores).Add(item);
				}
				while (source.TryReadFieldHeader(subItemHintFieldNumber1));
				if (highscores != highscoresOld) value.CachedHighscore = highscores;
			break;
			case 4:
				if (((object)(value)) == null) { value = new Evolution.Data.Data(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				var packages = value.DatabasePackages;
				var packagesOld = packages;
				if (packages == null) packages = new System.Collections.Generic.List<Evolution.Data.DatabasePackage>();
				int subItemHintFieldNumber2 = source.FieldNumber;
				do {
					var token = ProtoBuf.ProtoReader.StartSubItem(source);
					var item = Read((Evolution.Data.DatabasePackage)null, source);
					ProtoBuf.ProtoReader.EndSubItem(token, source);
					packages.Add(item);
				}
				while (source.TryReadFieldHeader(subItemHintFieldNumber2));
				if (packages != packagesOld) value.DatabasePackages = packages;
			break;
			default:
				// Unknown field numbers are skipped so streams carrying extra fields still load.
				// The object is still created here, so the result is not null.
				if (((object)(value)) == null) { value = new Evolution.Data.Data(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				source.SkipField();
			break;
			}
		}
		// A message with no fields at all still yields a fresh Data, so this method does not
		// return null.
		if (((object)(value)) == null) { value = new Evolution.Data.Data(); ProtoBuf.ProtoReader.NoteObject(value, source); }
		return value;
	}
	/// <summary>
	/// Writes Query as field 1, each Parameters string as repeated field 2 and each Values byte
	/// array as repeated field 3. Any of the three that is null is left out entirely.
	/// </summary>
	private static void Write(Evolution.Data.DatabasePackage value, ProtoBuf.ProtoWriter dest) {
		if (value.GetType() != typeof(Evolution.Data.DatabasePackage)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Evolution.Data.DatabasePackage), value.GetType());
		}
		if (value.Query != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(value.Query, dest);
		}
		if (value.Parameters != null) {
			var hint = 2;
			foreach (var parameter in value.Parameters) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(hint, ProtoBuf.WireType.String, dest);
				ProtoBuf.ProtoWriter.WriteString(parameter, dest);
			}
		}
		if (value.Values != null) {
			var hint = 3;
			foreach (var bytes in value.Values) {
				ProtoBuf.ProtoWriter.WriteFieldHeader(hint, ProtoBuf.WireType.String, dest);
				ProtoBuf.ProtoWriter.WriteBytes(bytes, dest);
			}
		}
	}
	/// <summary>
	/// Same lazy-create and skip pattern as the Data reader. Strings and byte arrays are read
	/// directly, with no nested sub-item tokens.
	/// </summary>
	private static Evolution.Data.DatabasePackage Read(Evolution.Data.DatabasePackage value, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			string tmp;
			switch (num) {
			case 1:
				if (((object)(value)) == null) { value = new Evolution.Data.DatabasePackage(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp = source.ReadString();
				// A null from ReadString leaves any existing Query untouched instead of clearing
				// it.
				if ((tmp != null)) value.Query = tmp;
			break;
			case 2:
				if (((object)(value)) == null) { value = new Evolution.Data.DatabasePackage(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				var parameters = value.Parameters;
				var parametersOld = parameters;
				if (parameters == null) parameters = new System.Collections.Generic.List<string>();
				int subItemHintFieldNumber = source.FieldNumber;
				do {
					// Each consecutive field 2 adds one string, in stream order, so parameter
					// order on the wire is the list order.
					parameters.Add(source.ReadString());
				}
				while (source.TryReadFieldHeader(subItemHintFieldNumber));
				if (parameters != parametersOld) value.Parameters = parameters;
			break;
			case 3:
				if (((object)(value)) == null) { value = new Evolution.Data.DatabasePackage(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				var values = value.Values;
				var valuesOld = values;
				if (values == null) values = new System.Collections.Generic.List<byte[]>();
				int subItemHintFieldNumber0 = source.FieldNumber;
				do {
					// AppendBytes with a null starting buffer returns the bytes of this one field,
					// so each repeated field 3 becomes its own list element.
					values.Add(ProtoBuf.ProtoReader.AppendBytes(null, source));
				}
				while (source.TryReadFieldHeader(subItemHintFieldNumber0));
				if (values != valuesOld) value.Values = values;
			break;
			default:
				if (((object)(value)) == null) { value = new Evolution.Data.DatabasePackage(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				source.SkipField();
			break;
			}
		}
		if (((object)(value)) == null) { value = new Evolution.Data.DatabasePackage(); ProtoBuf.ProtoReader.NoteObject(value, source); }
		return value;
	}
	/// <summary>
	/// Only m_sName is conditional. The eight numeric and boolean members are written every time,
	/// even when zero, as varints in fields 2 to 9.
	/// </summary>
	private static void Write(Evolution.Data.HighscoreUser value, ProtoBuf.ProtoWriter dest) {
		if (value.GetType() != typeof(Evolution.Data.HighscoreUser)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Evolution.Data.HighscoreUser), value.GetType());
		}
		if (value.m_sName != null) {
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(value.m_sName, dest);
		}
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
		// Under protobuf varint encoding, a negative Int32 written this way takes ten bytes, while
		// small non-negative values take one.
		ProtoBuf.ProtoWriter.WriteInt32(value.m_iFeather, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.m_iHunt, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.m_iMisc, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.m_iTimer, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.m_iTrack, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.m_iPoints, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, dest);
		// The flag goes out as a varint 0 or 1 in field 8.
		ProtoBuf.ProtoWriter.WriteBoolean(value.m_bIsSet, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.m_iRank, dest);
	}
	/// <summary>
	/// Assigns each field as it arrives. A field repeated in the stream overwrites the earlier
	/// value, and absent fields keep whatever the existing or newly constructed instance held.
	/// </summary>
	private static Evolution.Data.HighscoreUser Read(Evolution.Data.HighscoreUser value, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			string tmp;
			int tmp0;
			switch (num) {
			case 1:
				if (((object)(value)) == null) { value = new Evolution.Data.HighscoreUser(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp = source.ReadString();
				if ((tmp != null)) value.m_sName = tmp;
			break;
			case 2:
				if (((object)(value)) == null) { value = new Evolution.Data.HighscoreUser(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp0 = source.ReadInt32();
				value.m_iFeather = tmp0;
			break;
			case 3:
				if (((object)(value)) == null) { value = new Evolution.Data.HighscoreUser(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp0 = source.ReadInt32();
				value.m_iHunt = tmp0;
			break;
			case 4:
				if (((object)(value)) == null) { value = new Evolution.Data.HighscoreUser(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp0 = source.ReadInt32();
				value.m_iMisc = tmp0;
			break;
			case 5:
				if (((object)(value)) == null) { value = new Evolution.Data.HighscoreUser(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp0 = source.ReadInt32();
				value.m_iTimer = tmp0;
			break;
			case 6:
				if (((object)(value)) == null) { value = new Evolution.Data.HighscoreUser(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp0 = source.ReadInt32();
				value.m_iTrack = tmp0;
			break;
			case 7:
				if (((object)(value)) == null) { value = new Evolution.Data.HighscoreUser(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp0 = source.ReadInt32();
				value.m_iPoints = tmp0;
			break;
			case 8:
				if (((object)(value)) == null) { value = new Evolution.Data.HighscoreUser(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				// Read as a varint, where any non-zero value becomes true.
				bool tmp1 = source.ReadBoolean();
				value.m_bIsSet = tmp1;
			break;
			case 9:
				if (((object)(value)) == null) { value = new Evolution.Data.HighscoreUser(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp0 = source.ReadInt32();
				value.m_iRank = tmp0;
			break;
			default:
				if (((object)(value)) == null) { value = new Evolution.Data.HighscoreUser(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				source.SkipField();
			break;
			}
		}
		if (((object)(value)) == null) { value = new Evolution.Data.HighscoreUser(); ProtoBuf.ProtoReader.NoteObject(value, source); }
		return value;
	}
	/// <summary>
	/// Always writes all four ints as fields 1 to 4, so a zero Count still appears on the wire.
	/// </summary>
	private static void Write(Evolution.Data.Ranking_Count value, ProtoBuf.ProtoWriter dest) {
		if (value.GetType() != typeof(Evolution.Data.Ranking_Count)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Evolution.Data.Ranking_Count), value.GetType());
		}
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.WeaponID, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.LevelID, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.AnimalID, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.Count, dest);
	}
	/// <summary>
	/// Reads the four ids and count back by field number; a fifth or higher field number is
	/// skipped, not rejected.
	/// </summary>
	private static Evolution.Data.Ranking_Count Read(Evolution.Data.Ranking_Count value, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			int tmp;
			switch (num) {
			case 1:
				if (((object)(value)) == null) { value = new Evolution.Data.Ranking_Count(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp = source.ReadInt32();
				value.WeaponID = tmp;
			break;
			case 2:
				if (((object)(value)) == null) { value = new Evolution.Data.Ranking_Count(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp = source.ReadInt32();
				value.LevelID = tmp;
			break;
			case 3:
				if (((object)(value)) == null) { value = new Evolution.Data.Ranking_Count(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp = source.ReadInt32();
				value.AnimalID = tmp;
			break;
			case 4:
				if (((object)(value)) == null) { value = new Evolution.Data.Ranking_Count(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp = source.ReadInt32();
				value.Count = tmp;
			break;
			default:
				if (((object)(value)) == null) { value = new Evolution.Data.Ranking_Count(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				source.SkipField();
			break;
			}
		}
		if (((object)(value)) == null) { value = new Evolution.Data.Ranking_Count(); ProtoBuf.ProtoReader.NoteObject(value, source); }
		return value;
	}
	/// <summary>
	/// Always writes WeaponID and the four counters as varint fields 1 to 5, with no check for
	/// zero.
	/// </summary>
	private static void Write(Evolution.Data.WeaponSavedData value, ProtoBuf.ProtoWriter dest) {
		if (value.GetType() != typeof(Evolution.Data.WeaponSavedData)) {
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Evolution.Data.WeaponSavedData), value.GetType());
		}
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.WeaponID, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.ThrowCount, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.HitCountHead, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.HitCountStomach, dest);
		ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.HitCountRemain, dest);
	}
	/// <summary>
	/// Mirrors the writer's field numbers 1 to 5. A value passed in keeps any counter the stream
	/// does not carry.
	/// </summary>
	private static Evolution.Data.WeaponSavedData Read(Evolution.Data.WeaponSavedData value, ProtoBuf.ProtoReader source) {
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			int tmp;
			switch (num) {
			case 1:
				if (((object)(value)) == null) { value = new Evolution.Data.WeaponSavedData(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp = source.ReadInt32();
				value.WeaponID = tmp;
			break;
			case 2:
				if (((object)(value)) == null) { value = new Evolution.Data.WeaponSavedData(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp = source.ReadInt32();
				value.ThrowCount = tmp;
			break;
			case 3:
				if (((object)(value)) == null) { value = new Evolution.Data.WeaponSavedData(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp = source.ReadInt32();
				value.HitCountHead = tmp;
			break;
			case 4:
				if (((object)(value)) == null) { value = new Evolution.Data.WeaponSavedData(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp = source.ReadInt32();
				value.HitCountStomach = tmp;
			break;
			case 5:
				if (((object)(value)) == null) { value = new Evolution.Data.WeaponSavedData(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				tmp = source.ReadInt32();
				value.HitCountRemain = tmp;
			break;
			default:
				if (((object)(value)) == null) { value = new Evolution.Data.WeaponSavedData(); ProtoBuf.ProtoReader.NoteObject(value, source); }
				source.SkipField();
			break;
			}
		}
		if (((object)(value)) == null) { value = new Evolution.Data.WeaponSavedData(); ProtoBuf.ProtoReader.NoteObject(value, source); }
		return value;
	}
	/// <summary>
	/// Writes Key as field 1 and each non-null user as a nested field 2 message. Null slots are
	/// dropped, so an array like [a, null, b] reads back as [a, b] with length 2.
	/// </summary>
	private static void Write(System.Collections.Generic.KeyValuePair<int, Evolution.Data.HighscoreUser[]> value, ProtoBuf.ProtoWriter dest) {
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value.Key, dest);
		if (value.Value != null) {
			foreach (var tmp in value.Value) {
				if (tmp == null) continue;
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
				var t = ProtoBuf.ProtoWriter.StartSubItem(tmp, dest);
				Write(tmp, dest);
				ProtoBuf.ProtoWriter.EndSubItem(t, dest);
			}
		}
	}
	/// <summary>
	/// A KeyValuePair cannot be changed after construction, so the key and array are kept in locals
	/// and a new pair is built at the end. The last field 1 seen decides the key.
	/// </summary>
	private static System.Collections.Generic.KeyValuePair<int, Evolution.Data.HighscoreUser[]> Read(System.Collections.Generic.KeyValuePair<int, Evolution.Data.HighscoreUser[]> value, ProtoBuf.ProtoReader source) {
		int tmpkey = (value).Key;
		var tmpval = (value).Value;
		int num;
		while ((num = source.ReadFieldHeader()) > 0) {
			switch (num) {
			case 1:
				tmpkey = (source.ReadInt32());
			break;
			case 2:
				// Collects one run of consecutive field 2 messages into a temporary list before
				// growing the array.
				var tmp0 = new System.Collections.Generic.List<Evolution.Data.HighscoreUser>();
				int subItemHintFieldNumber = source.FieldNumber;
				do {
					var tmp1 = tmp0;
					var tmp = ProtoBuf.ProtoReader.StartSubItem(source);
					var tmp2 = Read((Evolution.Data.HighscoreUser)null, source);
					ProtoBuf.ProtoReader.EndSubItem(tmp, source);
					tmp1.Add(tmp2);
				}
				while (source.TryReadFieldHeader(subItemHintFieldNumber));
				// The array is grown by copying. With 2 users already present and 3 read here, a
				// new array of length 5 holds the old users at indexes 0 and 1 and the new ones at
				// 2 to 4.
				int num0 = ((tmpval != null)) ? ((tmpval).Length) : 0;
				int num1 = num0;
				var arr = new Evolution.Data.HighscoreUser[num0 + tmp0.Count];
				if ((num1 != 0)) tmpval.CopyTo(arr, 0);
				tmp0.CopyTo(arr, num1);
				var tmp3 = arr;
				if ((tmp3 != null)) tmpval = tmp3;
			break;
			default:
				source.SkipField();
			break;
			}
		}
		// The rebuilt pair replaces the incoming one, and the caller receives it only through the
		// return value.
		value = new System.Collections.Generic.KeyValuePair<int, Evolution.Data.HighscoreUser[]>(tmpkey, tmpval);
		return value;
	}
	/// <summary>
	/// A type's key is its index in knownTypes, 0 to 5. Any other type, including a subclass of a
	/// listed one, gets -1.
	/// </summary>
	protected override int GetKeyImpl(System.Type type) {
		return System.Array.IndexOf(knownTypes, type);
	}
	/// <summary>
	/// Order matters: each entry's index is the key that Serialize and Deserialize switch on.
	/// Inserting or reordering entries needs the same change in both switches.
	/// </summary>
	static readonly System.Type[] knownTypes = new System.Type[] {
			typeof(Evolution.Data.Data),
			typeof(Evolution.Data.DatabasePackage),
			typeof(Evolution.Data.HighscoreUser),
			typeof(Evolution.Data.Ranking_Count),
			typeof(Evolution.Data.WeaponSavedData),
			typeof(System.Collections.Generic.KeyValuePair<int, Evolution.Data.HighscoreUser[]>)
	};
	/// <summary>
	/// Casts value to the type for key and writes it. A key outside 0 to 5 writes nothing and
	/// raises no error.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter dest) {
		switch (key) {
		case 0:
			Write((Evolution.Data.Data)value, dest);
		break;
		case 1:
			Write((Evolution.Data.DatabasePackage)value, dest);
		break;
		case 2:
			Write((Evolution.Data.HighscoreUser)value, dest);
		break;
		case 3:
			Write((Evolution.Data.Ranking_Count)value, dest);
		break;
		case 4:
			Write((Evolution.Data.WeaponSavedData)value, dest);
		break;
		case 5:
			Write((System.Collections.Generic.KeyValuePair<int, Evolution.Data.HighscoreUser[]>)value, dest);
		break;
		}
	}
	/// <summary>
	/// Returns the filled or newly created object for key; a key outside 0 to 5 returns null.
	/// </summary>
	protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source) {
		switch (key) {
		case 0:
			return Read((Evolution.Data.Data)value, source);
		case 1:
			return Read((Evolution.Data.DatabasePackage)value, source);
		case 2:
			return Read((Evolution.Data.HighscoreUser)value, source);
		case 3:
			return Read((Evolution.Data.Ranking_Count)value, source);
		case 4:
			return Read((Evolution.Data.WeaponSavedData)value, source);
		case 5:
			// The pair is a struct, and casting a null object straight to it would throw, so this
			// case goes through _5, which handles null first.
			return _5(value, source);
		}
		return null;
	}
	/// <summary>
	/// Unboxes value when one is given. For null it starts from the default pair, key 0 and a null
	/// array, instead of failing on the unboxing cast.
	/// </summary>
	internal static object _5(object value, ProtoBuf.ProtoReader source) {
		if ((value != null)) return Read((System.Collections.Generic.KeyValuePair<int, Evolution.Data.HighscoreUser[]>)value, source);
		return Read(default(System.Collections.Generic.KeyValuePair<int, Evolution.Data.HighscoreUser[]>), source);
	}
}

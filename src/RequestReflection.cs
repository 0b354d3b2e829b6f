#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
/// <summary>Holder for reflection information generated from Request.proto</summary>
public static class RequestReflection {

  #region Descriptor
  /// <summary>File descriptor for Request.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    // This getter always returns the fully built descriptor, because reaching it forces the static
    // constructor to complete first. Runtime message code that resolves fields or oneof cases by
    // reflection depends on this instance.
    get { return descriptor; }
  }
  /// <summary>
  /// This field is assigned only in the static constructor and never changes afterwards. Every
  /// message type's reflection data points into this single FileDescriptor instance.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// The static constructor runs once, before the first access to Descriptor. That first access can
  /// come indirectly, through the Descriptor property of any message type in this file. The CLR
  /// runs the constructor at most once per type and blocks concurrent callers until it finishes, so
  /// descriptor is built exactly once.
  /// </summary>
  static RequestReflection() {
    // The Base64 text is a serialized FileDescriptorProto. It must decode to exactly the messages,
    // fields and oneofs that the type table below expects. Editing it by hand breaks the match, so
    // change Request.proto and regenerate instead.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "Cg1SZXF1ZXN0LnByb3RvGh5nb29nbGUvcHJvdG9idWYvd3JhcHBlcnMucHJv",
          "dG8aDENvbW1vbi5wcm90byKLCwoPUmVxdWVzdEVudmVsb3BlEhIKCnJlcXVl",
          "c3RfaWQYASABKAUSKwoMYXV0aF9hY2NvdW50GAogASgLMhMuQXV0aEFjY291",
          "bnRSZXF1ZXN0SAASKQoLZ2V0X2FjY291bnQYFCABKAsyEi5HZXRBY2NvdW50",
          "UmVxdWVzdEgAEjIKEHNldF9hY2NvdW50X25hbWUYHiABKAsyFi5TZXRBY2Nv",
          "dW50TmFtZVJlcXVlc3RIABI4ChNnZXRfY2hhcmFjdGVyX3Nsb3RzGCggASgL",
          "MhkuR2V0Q2hhcmFjdGVyU2xvdHNSZXF1ZXN0SAASPAoVZ2V0X2NyZWF0YWJs",
          "ZV9jbGFzc2VzGDIgASgLMhsuR2V0Q3JlYXRhYmxlQ2xhc3Nlc1JlcXVlc3RI",
          "ABIzChBjcmVhdGVfY2hhcmFjdGVyGDwgASgLMhcuQ3JlYXRlQ2hhcmFjdGVy",
          "UmVxdWVzdEgAEjoKFHNldF9hY3RpdmVfY2hhcmFjdGVyGEYgASgLMhouU2V0",
          "QWN0aXZlQ2hhcmFjdGVyUmVxdWVzdEgAEjoKFGdldF9lcXVpcHBhYmxlX2l0",
          "ZW1zGFAgASgLMhouR2V0RXF1aXBwYWJsZUl0ZW1zUmVxdWVzdEgAEicKCmVx",
          "dWlwX2l0ZW0YWiABKAsyES5FcXVpcEl0ZW1SZXF1ZXN0SAASMwoQam9pbl9t",
          "YXRjaG1ha2luZxhuIAEoCzIXLkpvaW5NYXRjaG1ha2luZ1JlcXVlc3RIABI1",
          "ChFsZWF2ZV9tYXRjaG1ha2luZxh4IAEoCzIYLkxlYXZlTWF0Y2htYWtpbmdS",
          "ZXF1ZXN0SAASKwoMYnV5X2xvb3RfYm94GJYBIAEoCzISLkJ1eUxvb3RCb3hS",
          "ZXF1ZXN0SAASLQoNb3Blbl9sb290X2JveBigASABKAsyEy5PcGVuTG9vdEJv",
          "eFJlcXVlc3RIABIxCg9nZXRfZ2FtZV9yZXN1bHQYqgEgASgLMhUuR2V0R2Ft",
          "ZVJlc3VsdFJlcXVlc3RIABIoCgpzY3JhcF9pdGVtGLQBIAEoCzIRLlNjcmFw",
          "SXRlbVJlcXVlc3RIABI0ChFzZXRfaXRlbXNfbm90X25ldxi+ASABKAsyFi5T",
          "ZXRJdGVtc05vdE5ld1JlcXVlc3RIABIoCgpnZXRfY29uZmlnGMgBIAEoCzIR",
          "LkdldENvbmZpZ1JlcXVlc3RIABIvCg5nZXRfcmFua19zdGF0ZRjcASABKAsy",
          "FC5HZXRSYW5rU3RhdGVSZXF1ZXN0SAASOgoUZ2V0X2xvY2FsX3JhbmtfZ3Jv",
          "dXAY5gEgASgLMhkuR2V0TG9jYWxSYW5rR3JvdXBSZXF1ZXN0SAASOAoTZ2V0",
          "X2dsb2JhbF9yYW5rX3RvcBjwASABKAsyGC5HZXRHbG9iYWxSYW5rVG9wUmVx",
          "dWVzdEgAEkMKGHJhbmtfY2hhbmdlc19hY2tub3dsZWRnZRj6ASABKAsyHi5S",
          "YW5rQ2hhbmdlc0Fja25vd2xlZGdlUmVxdWVzdEgAEjAKDmFwcGx5X3B1cmNo",
          "YXNlGIQCIAEoCzIVLkFwcGx5UHVyY2hhc2VSZXF1ZXN0SAASOwoUbGV2ZWxf",
          "dXBfYWNrbm93bGVkZ2UYjgIgASgLMhouTGV2ZWxVcEFja25vd2xlZGdlUmVx",
          "dWVzdEgAEiUKDHBpbmdfcmVxdWVzdBiYAiABKAsyDC5QaW5nUmVxdWVzdEgA",
          "EjsKFHNldF90dXRvcmlhbF9zdG9yYWdlGKICIAEoCzIaLlNldFR1dG9yaWFs",
          "U3RvcmFnZVJlcXVlc3RIABI7ChRnZXRfdHV0b3JpYWxfc3RvcmFnZRisAiAB",
          "KAsyGi5HZXRUdXRvcmlhbFN0b3JhZ2VSZXF1ZXN0SABCCQoHcmVxdWVzdCLD",
          "BwoSQXV0aEFjY291bnRSZXF1ZXN0EioKFHByZWZlcnJlZF9hY2NvdW50X2lk",
          "GAEgASgLMgouQWNjb3VudElkSAASQQoRYWNjb3VudF9zZWxlY3Rpb24YBSAB",
          "KAsyJC5BdXRoQWNjb3VudFJlcXVlc3QuQWNjb3VudFNlbGVjdGlvbkgAEiYK",
          "DmNsaWVudF92ZXJzaW9uGAIgASgLMg4uQ2xpZW50VmVyc2lvbhIoCg9jbGll",
          "bnRfcGxhdGZvcm0YAyABKAsyDy5DbGllbnRQbGF0Zm9ybRIsCgdmYWN0b3Jz",
          "GAQgASgLMhsuQXV0aEFjY291bnRSZXF1ZXN0LkZhY3RvcnMaagoQQWNjb3Vu",
          "dFNlbGVjdGlvbhIoChRwcmVmZXJyZWRfYWNjb3VudF9pZBgBIAEoCzIKLkFj",
          "Y291bnRJZBIsChhwcmVmZXJyZWRfb2ZfYWNjb3VudF9pZHMYAiADKAsyCi5B",
          "Y2NvdW50SWQayQIKB0ZhY3RvcnMSJAoNaW5zdGFsbF90b2tlbhgBIAEoCzIN",
          "Lkluc3RhbGxUb2tlbhI6Cg9nb29nbGVfaWRfdG9rZW4YAiABKAsyIS5BdXRo",
          "QWNjb3VudFJlcXVlc3QuR29vZ2xlSWRUb2tlbhI0CgxnY19hdXRoX2RhdGEY",
          "AyABKAsyHi5BdXRoQWNjb3VudFJlcXVlc3QuR2NBdXRoRGF0YRI5Cg5hZHZl",
          "cnRpc2luZ19pZBgEIAEoCzIhLkF1dGhBY2NvdW50UmVxdWVzdC5BZHZlcnRp",
          "c2luZ0lkEi8KCXZlbmRvcl9pZBgFIAEoCzIcLkF1dGhBY2NvdW50UmVxdWVz",
          "dC5WZW5kb3JJZBI6Cg9hbmRyb2lkX2lkX2hhc2gYBiABKAsyIS5BdXRoQWNj",
          "b3VudFJlcXVlc3QuQW5kcm9pZElkSGFzaBoeCg1Hb29nbGVJZFRva2VuEg0K",
          "BXZhbHVlGAEgASgJGn4KCkdjQXV0aERhdGESFgoOcHVibGljX2tleV91cmwY",
          "ASABKAkSEQoJcGxheWVyX2lkGAIgASgJEhEKCWJ1bmRsZV9pZBgDIAEoCRIR",
          "Cgl0aW1lc3RhbXAYBCABKAMSDAoEc2FsdBgFIAEoCRIRCglzaWduYXR1cmUY",
          "BiABKAkaHgoNQWR2ZXJ0aXNpbmdJZBINCgV2YWx1ZRgBIAEoCRoZCghWZW5k",
          "b3JJZBINCgV2YWx1ZRgBIAEoCRoeCg1BbmRyb2lkSWRIYXNoEg0KBXZhbHVl",
          "GAEgASgJQgsKCXNlbGVjdGlvbiITChFHZXRBY2NvdW50UmVxdWVzdCIlChVT",
          "ZXRBY2NvdW50TmFtZVJlcXVlc3QSDAoEbmFtZRgBIAEoCSIaChhHZXRDaGFy",
          "YWN0ZXJTbG90c1JlcXVlc3QiHAoaR2V0Q3JlYXRhYmxlQ2xhc3Nlc1JlcXVl",
          "c3QiPQoWQ3JlYXRlQ2hhcmFjdGVyUmVxdWVzdBIjCghjbGFzc19pZBgBIAEo",
          "CzIRLkNoYXJhY3RlckNsYXNzSWQiPwoZU2V0QWN0aXZlQ2hhcmFjdGVyUmVx",
          "dWVzdBIiCgxjaGFyYWN0ZXJfaWQYASABKAsyDC5DaGFyYWN0ZXJJZCI1ChBH",
          "ZXRDb25maWdSZXF1ZXN0EiEKDGN1cnJlbnRfaGFzaBgBIAEoCzILLkNvbmZp",
          "Z0hhc2giPwoZR2V0RXF1aXBwYWJsZUl0ZW1zUmVxdWVzdBIiCgxjaGFyYWN0",
          "ZXJfaWQYASABKAsyDC5DaGFyYWN0ZXJJZCJqChBFcXVpcEl0ZW1SZXF1ZXN0",
          "EiIKDGNoYXJhY3Rlcl9pZBgBIAEoCzIMLkNoYXJhY3RlcklkEhgKB3Nsb3Rf",
          "aWQYAiABKAsyBy5TbG90SWQSGAoHaXRlbV9pZBgDIAEoCzIHLkl0ZW1JZCI+",
          "ChlTZXRUdXRvcmlhbFN0b3JhZ2VSZXF1ZXN0EiEKB3N0b3JhZ2UYASABKAsy",
          "EC5UdXRvcmlhbFN0b3JhZ2UiGwoZR2V0VHV0b3JpYWxTdG9yYWdlUmVxdWVz",
          "dCK6AQoWSm9pbk1hdGNobWFraW5nUmVxdWVzdBIiCgxjaGFyYWN0ZXJfaWQY",
          "ASABKAsyDC5DaGFyYWN0ZXJJZBIRCgl0ZWFtX3NpemUYAiABKAUSPQoObWFw",
          "X3ByZWZlcmVuY2UYAyABKAsyJS5Kb2luTWF0Y2htYWtpbmdSZXF1ZXN0Lk1h",
          "cFByZWZlcmVuY2UaKgoNTWFwUHJlZmVyZW5jZRIZCglwcmVmZXJyZWQYASAD",
          "KAsyBi5NYXBJZCIZChdMZWF2ZU1hdGNobWFraW5nUmVxdWVzdCI0ChFCdXlM",
          "b290Qm94UmVxdWVzdBIfCgtsb290X2JveF9pZBgCIAEoCzIKLkxvb3RCb3hJ",
          "ZCJTChVTZXRJdGVtc05vdE5ld1JlcXVlc3QSIgoMY2hhcmFjdGVyX2lkGAEg",
          "ASgLMgwuQ2hhcmFjdGVySWQSFgoFaXRlbXMYAiADKAsyBy5JdGVtSWQiWQoS",
          "T3Blbkxvb3RCb3hSZXF1ZXN0EiIKDGNoYXJhY3Rlcl9pZBgBIAEoCzIMLkNo",
          "YXJhY3RlcklkEh8KC2xvb3RfYm94X2lkGAIgASgLMgouTG9vdEJveElkIh4K",
          "DUNsaWVudFZlcnNpb24SDQoFdmFsdWUYASABKAkiMAoUR2V0R2FtZVJlc3Vs",
          "dFJlcXVlc3QSGAoHZ2FtZV9pZBgBIAEoCzIHLkdhbWVJZCIfCg5DbGllbnRQ",
          "bGF0Zm9ybRINCgV2YWx1ZRgBIAEoCSJQChBTY3JhcEl0ZW1SZXF1ZXN0EiIK",
          "DGNoYXJhY3Rlcl9pZBgBIAEoCzIMLkNoYXJhY3RlcklkEhgKB2l0ZW1faWQY",
          "AiABKAsyBy5JdGVtSWQiOQoTR2V0UmFua1N0YXRlUmVxdWVzdBIiCgxjaGFy",
          "YWN0ZXJfaWQYASABKAsyDC5DaGFyYWN0ZXJJZCI+ChhHZXRMb2NhbFJhbmtH",
          "cm91cFJlcXVlc3QSIgoMY2hhcmFjdGVyX2lkGAEgASgLMgwuQ2hhcmFjdGVy",
          "SWQiPQoXR2V0R2xvYmFsUmFua1RvcFJlcXVlc3QSIgoMY2hhcmFjdGVyX2lk",
          "GAEgASgLMgwuQ2hhcmFjdGVySWQiQwodUmFua0NoYW5nZXNBY2tub3dsZWRn",
          "ZVJlcXVlc3QSIgoMY2hhcmFjdGVyX2lkGAEgASgLMgwuQ2hhcmFjdGVySWQi",
          "ZAoZTGV2ZWxVcEFja25vd2xlZGdlUmVxdWVzdBIiCgxjaGFyYWN0ZXJfaWQY",
          "ASABKAsyDC5DaGFyYWN0ZXJJZBIjCgpsZXZlbF9zZWVuGAIgASgLMg8uQ2hh",
          "cmFjdGVyTGV2ZWwilAQKFEFwcGx5UHVyY2hhc2VSZXF1ZXN0EjUKFnVuaXR5",
          "X3B1cmNoYXNlX3JlY2VpcHQYASABKAsyFS5Vbml0eVB1cmNoYXNlUmVjZWlw",
          "dBJIChR1c2VyU3RvcmVDb3VudHJ5Q29kZRgCIAEoCzIqLkFwcGx5UHVyY2hh",
          "c2VSZXF1ZXN0LlVzZXJTdG9yZUNvdW50cnlDb2RlEjQKCHNrdVRhYmxlGAMg",
          "ASgLMiIuQXBwbHlQdXJjaGFzZVJlcXVlc3QuVXNlclNrdVRhYmxlGiUKFFVz",
          "ZXJTdG9yZUNvdW50cnlDb2RlEg0KBXZhbHVlGAEgASgJGp0CCgxVc2VyU2t1",
          "VGFibGUSQwoIY3VycmVuY3kYASABKAsyMS5BcHBseVB1cmNoYXNlUmVxdWVz",
          "dC5Vc2VyU2t1VGFibGUuUmVhbEN1cnJlbmN5SWQSOQoFaXRlbXMYAiADKAsy",
          "Ki5BcHBseVB1cmNoYXNlUmVxdWVzdC5Vc2VyU2t1VGFibGUuU2t1SXRlbRpW",
          "CgdTa3VJdGVtEjMKA3NrdRgBIAEoCzImLkFwcGx5UHVyY2hhc2VSZXF1ZXN0",
          "LlVzZXJTa3VUYWJsZS5Ta3USFgoOY3VycmVuY3lBbW91bnQYAiABKAkaFAoD",
          "U2t1Eg0KBXZhbHVlGAEgASgJGh8KDlJlYWxDdXJyZW5jeUlkEg0KBXZhbHVl",
          "GAEgASgJIh4KC1BpbmdSZXF1ZXN0Eg8KB3BheWxvYWQYASABKAkiJQoUVW5p",
          "dHlQdXJjaGFzZVJlY2VpcHQSDQoFdmFsdWUYASABKAlCPQosY29tLnBpeG9u",
          "aWMuYWZ0ZXJtYXRoLmZ1bm5lbC53b3JrZXIucHJvdG9jb2xCDVJlcXVlc3RQ",
          "cm90b3NiBnByb3RvMw=="));
    // The dependency array must list every file that Request.proto imports, in the order it
    // imports them: the wrappers file first, then Common. Each dependency's Descriptor getter runs
    // that class's static constructor first, so CommonReflection is built before this file is
    // linked against it.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::CommonReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::RequestEnvelope), global::RequestEnvelope.Parser, new[]{ "RequestId", "AuthAccount", "GetAccount", "SetAccountName", "GetCharacterSlots", "GetCreatableClasses", "CreateCharacter", "SetActiveCharacter", "GetEquippableItems", "EquipItem", "JoinMatchmaking", "LeaveMatchmaking", "BuyLootBox", "OpenLootBox", "GetGameResult", "ScrapItem", "SetItemsNotNew", "GetConfig", "GetRankState", "GetLocalRankGroup", "GetGlobalRankTop", "RankChangesAcknowledge", "ApplyPurchase", "LevelUpAcknowledge", "PingRequest", "SetTutorialStorage", "GetTutorialStorage" }, new[]{ "Request" }, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::AuthAccountRequest), global::AuthAccountRequest.Parser, new[]{ "PreferredAccountId", "AccountSelection", "ClientVersion", "ClientPlatform", "Factors" }, new[]{ "Selection" }, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::AuthAccountRequest.Types.AccountSelection), global::AuthAccountRequest.Types.AccountSelection.Parser, new[]{ "PreferredAccountId", "PreferredOfAccountIds" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::AuthAccountRequest.Types.Factors), global::AuthAccountRequest.Types.Factors.Parser, new[]{ "InstallToken", "GoogleIdToken", "GcAuthData", "AdvertisingId", "VendorId", "AndroidIdHash" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::AuthAccountRequest.Types.GoogleIdToken), global::AuthAccountRequest.Types.GoogleIdToken.Parser, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::AuthAccountRequest.Types.GcAuthData), global::AuthAccountRequest.Types.GcAuthData.Parser, new[]{ "PublicKeyUrl", "PlayerId", "BundleId", "Timestamp", "Salt", "Signature" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::AuthAccountRequest.Types.AdvertisingId), global::AuthAccountRequest.Types.AdvertisingId.Parser, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::AuthAccountRequest.Types.VendorId), global::AuthAccountRequest.Types.VendorId.Parser, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::AuthAccountRequest.Types.AndroidIdHash), global::AuthAccountRequest.Types.AndroidIdHash.Parser, new[]{ "Value" }, null, null, null)}),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetAccountRequest), global::GetAccountRequest.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::SetAccountNameRequest), global::SetAccountNameRequest.Parser, new[]{ "Name" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetCharacterSlotsRequest), global::GetCharacterSlotsRequest.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetCreatableClassesRequest), global::GetCreatableClassesRequest.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::CreateCharacterRequest), global::CreateCharacterRequest.Parser, new[]{ "ClassId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::SetActiveCharacterRequest), global::SetActiveCharacterRequest.Parser, new[]{ "CharacterId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetConfigRequest), global::GetConfigRequest.Parser, new[]{ "CurrentHash" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetEquippableItemsRequest), global::GetEquippableItemsRequest.Parser, new[]{ "CharacterId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EquipItemRequest), global::EquipItemRequest.Parser, new[]{ "CharacterId", "SlotId", "ItemId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::SetTutorialStorageRequest), global::SetTutorialStorageRequest.Parser, new[]{ "Storage" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetTutorialStorageRequest), global::GetTutorialStorageRequest.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::JoinMatchmakingRequest), global::JoinMatchmakingRequest.Parser, new[]{ "CharacterId", "TeamSize", "MapPreference" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::JoinMatchmakingRequest.Types.MapPreference), global::JoinMatchmakingRequest.Types.MapPreference.Parser, new[]{ "Preferred" }, null, null, null)}),
          new pbr::GeneratedClrTypeInfo(typeof(global::LeaveMatchmakingRequest), global::LeaveMatchmakingRequest.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::BuyLootBoxRequest), global::BuyLootBoxRequest.Parser, new[]{ "LootBoxId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::SetItemsNotNewRequest), global::SetItemsNotNewRequest.Parser, new[]{ "CharacterId", "Items" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::OpenLootBoxRequest), global::OpenLootBoxRequest.Parser, new[]{ "CharacterId", "LootBoxId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ClientVersion), global::ClientVersion.Parser, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetGameResultRequest), global::GetGameResultRequest.Parser, new[]{ "GameId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ClientPlatform), global::ClientPlatform.Parser, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ScrapItemRequest), global::ScrapItemRequest.Parser, new[]{ "CharacterId", "ItemId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetRankStateRequest), global::GetRankStateRequest.Parser, new[]{ "CharacterId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetLocalRankGroupRequest), global::GetLocalRankGroupRequest.Parser, new[]{ "CharacterId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetGlobalRankTopRequest), global::GetGlobalRankTopRequest.Parser, new[]{ "CharacterId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::RankChangesAcknowledgeRequest), global::RankChangesAcknowledgeRequest.Parser, new[]{ "CharacterId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::LevelUpAcknowledgeRequest), global::LevelUpAcknowledgeRequest.Parser, new[]{ "CharacterId", "LevelSeen" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ApplyPurchaseRequest), global::ApplyPurchaseRequest.Parser, new[]{ "UnityPurchaseReceipt", "UserStoreCountryCode", "SkuTable" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::ApplyPurchaseRequest.Types.UserStoreCountryCode), global::ApplyPurchaseRequest.Types.UserStoreCountryCode.Parser, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ApplyPurchaseRequest.Types.UserSkuTable), global::ApplyPurchaseRequest.Types.UserSkuTable.Parser, new[]{ "Currency", "Items" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::ApplyPurchaseRequest.Types.UserSkuTable.Types.SkuItem), global::ApplyPurchaseRequest.Types.UserSkuTable.Types.SkuItem.Parser, new[]{ "Sku", "CurrencyAmount" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ApplyPurchaseRequest.Types.UserSkuTable.Types.Sku), global::ApplyPurchaseRequest.Types.UserSkuTable.Types.Sku.Parser, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ApplyPurchaseRequest.Types.UserSkuTable.Types.RealCurrencyId), global::ApplyPurchaseRequest.Types.UserSkuTable.Types.RealCurrencyId.Parser, new[]{ "Value" }, null, null, null)})}),
          new pbr::GeneratedClrTypeInfo(typeof(global::PingRequest), global::PingRequest.Parser, new[]{ "Payload" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UnityPurchaseReceipt), global::UnityPurchaseReceipt.Parser, new[]{ "Value" }, null, null, null)
        }));
  }
  #endregion

}
#endregion

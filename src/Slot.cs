/*
 * Models a set of equipment slots as a protobuf message holding a repeated list of nested Slot
 * messages, each pairing an optional SlotId with the optional Item equipped there. Slot follows
 * the same pattern as the single-value messages: null sub-messages are absent, skipped when
 * writing and sizing, and merged recursively. Equipment hands all list work to RepeatedField with
 * one shared codec for field 1, so writing, sizing and reading the list all go through
 * _repeated_slots_codec. Slot's descriptor is taken from Equipment's nested types, so it resolves
 * only through Equipment's own entry in ResponseReflection.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using System;

public sealed class Equipment : IMessage<Equipment>
{
    public static class Types
    {
        public sealed class Slot : IMessage<Slot>
        {
            public const int IdFieldNumber = 1;
            private SlotId id_;

            public const int EquippedFieldNumber = 2;
            private Item equipped_;
            public Slot()
            {
            }

            public Slot(Slot other)
                : this()
            {
                // Both sub-messages are cloned so the new slot shares no SlotId or Item with the
                // source; null fields stay null.
                Id = other.id_ != null ? other.Id.Clone() : null;
                Equipped = other.equipped_ != null ? other.Equipped.Clone() : null;
            }

            public static MessageParser<Slot> Parser { get { return _parser; } }

            public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
            {
                // Found by position among Equipment's nested types rather than in the top-level
                // message list.
                get { return global::Equipment.Descriptor.NestedTypes[0]; }
            }

            Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
            {
                get { return Descriptor; }
            }

            public Slot Clone()
            {
                return new Slot(this);
            }

            public SlotId Id
            {
                get { return id_; }
                set { id_ = value; }
            }

            public Item Equipped
            {
                get { return equipped_; }
                set { equipped_ = value; }
            }

            public override bool Equals(object other)
            {
                return Equals(other as Slot);
            }

            public bool Equals(Slot other)
            {
                if (ReferenceEquals(other, null))
                {
                    return false;
                }
                if (ReferenceEquals(other, this))
                {
                    return true;
                }
                // object.Equals handles a null on either side, so two slots with both fields null
                // compare equal.
                if (!object.Equals(Id, other.Id))
                {
                    return false;
                }
                if (!object.Equals(Equipped, other.Equipped))
                {
                    return false;
                }
                return true;
            }

            public override int GetHashCode()
            {
                int hash = 1;
                if (id_ != null)
                {
                    hash ^= Id.GetHashCode();
                }
                if (equipped_ != null)
                {
                    hash ^= Equipped.GetHashCode();
                }
                return hash;
            }

            public override string ToString()
            {
                return JsonFormatter.ToDiagnosticString(this);
            }

            public void WriteTo(CodedOutputStream output)
            {
                if (id_ != null)
                {
                    output.WriteRawTag(10);
                    output.WriteMessage(Id);
                }
                if (equipped_ != null)
                {
                    // Tag 18 is field 2, length-delimited, and comes after field 1's tag 10 so
                    // that fields appear in number order.
                    output.WriteRawTag(18);
                    output.WriteMessage(Equipped);
                }
            }

            public int CalculateSize()
            {
                int size = 0;
                if (id_ != null)
                {
                    size += 1 + CodedOutputStream.ComputeMessageSize(Id);
                }
                if (equipped_ != null)
                {
                    size += 1 + CodedOutputStream.ComputeMessageSize(Equipped);
                }
                return size;
            }

            public void MergeFrom(Slot other)
            {
                if (other == null)
                {
                    return;
                }
                // A SlotId or Item present in the source is merged into this slot's own instance,
                // which is created empty when missing, instead of replacing it.
                if (other.id_ != null)
                {
                    if (id_ == null)
                    {
                        id_ = new SlotId();
                    }
                    Id.MergeFrom(other.Id);
                }
                if (other.equipped_ != null)
                {
                    if (equipped_ == null)
                    {
                        equipped_ = new Item();
                    }
                    Equipped.MergeFrom(other.Equipped);
                }
            }

            public void MergeFrom(CodedInputStream input)
            {
                uint tag;
                while ((tag = input.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        default:
                            input.SkipLastField();
                            break;
                        // A second field-1 record in the same input merges into the SlotId already
                        // read rather than replacing it.
                        case 10:
                            {
                                if (id_ == null)
                                {
                                    id_ = new SlotId();
                                }
                                input.ReadMessage(id_);
                            }
                            break;
                        case 18:
                            {
                                if (equipped_ == null)
                                {
                                    equipped_ = new Item();
                                }
                                input.ReadMessage(equipped_);
                            }
                            break;
                    }
                }
            }

            private static readonly MessageParser<Slot> _parser = new MessageParser<Slot>(() => new Slot());
        }
    }
    public const int SlotsFieldNumber = 1;
    /// <summary>
    /// Readonly, so the list object is never swapped out after construction; merges and callers
    /// change only its contents.
    /// </summary>
    private readonly global::Google.Protobuf.Collections.RepeatedField<Equipment.Types.Slot> slots_ = new global::Google.Protobuf.Collections.RepeatedField<Equipment.Types.Slot>();
    public Equipment()
    {
    }

    public Equipment(Equipment other)
        : this()
    {
        // RepeatedField.Clone gives the copy its own list, so adding or removing slots on one does
        // not change the other.
        slots_ = other.slots_.Clone();
    }

    public static MessageParser<Equipment> Parser { get { return _parser; } }

    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
        get { return ResponseReflection.Descriptor.MessageTypes[30]; }
    }

    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    public Equipment Clone()
    {
        return new Equipment(this);
    }

    /// <summary>
    /// Getter only: the list is edited in place and cannot be replaced or set to null.
    /// </summary>
    public Google.Protobuf.Collections.RepeatedField<Equipment.Types.Slot> Slots { get { return slots_; } }

    public override bool Equals(object other)
    {
        return Equals(other as Equipment);
    }

    public bool Equals(Equipment other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // RepeatedField equality compares the slots in order, so the same slots in a different
        // order are not equal.
        if(!slots_.Equals(other.slots_))
        {
            return false;
        }
        return true;
    }

    public override int GetHashCode()
    {
        int hash = 1;
        // The list's hash is folded in even when the list is empty, unlike the optional fields of
        // the other messages.
        hash ^= slots_.GetHashCode();
        return hash;
    }

    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(Google.Protobuf.CodedOutputStream output)
    {
        // Each slot goes out as its own tag-10, length-delimited record; an empty list writes
        // nothing.
        slots_.WriteTo(output, _repeated_slots_codec);
    }

    public int CalculateSize()
    {
        int size = 0;
        size += slots_.CalculateSize(_repeated_slots_codec);
        return size;
    }

    public void MergeFrom(Equipment other)
    {
        if (other == null)
        {
            return;
        }
        // Appends the other message's slots after the existing ones, so merging concatenates the
        // lists and never matches slots by Id. Two slots with the same Id can end up side by side.
        slots_.Add(other.slots_);
    }

    public void MergeFrom(Google.Protobuf.CodedInputStream input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                default:
                    input.SkipLastField();
                    break;
                case 10:
                    {
                        // Each tag-10 record adds one slot parsed with the codec, and the list
                        // grows in the order the records appear.
                        slots_.AddEntriesFrom(input, _repeated_slots_codec);
                    }
                    break;
            }
        }
    }

    private static readonly MessageParser<Equipment> _parser = new MessageParser<Equipment>(() => new Equipment());
    /// <summary>
    /// The codec's tag must stay 10, the value the read switch above tests for; otherwise written
    /// slots would be skipped as unknown when read back.
    /// </summary>
    private static readonly FieldCodec<Equipment.Types.Slot> _repeated_slots_codec
        = FieldCodec.ForMessage(10, Equipment.Types.Slot.Parser);
}

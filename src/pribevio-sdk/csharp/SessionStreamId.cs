using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Serialization;
using ModelingEvolution.JsonParsableConverter;

namespace PribeVio.SDK
{
    /// <summary>
    /// Type-safe wrapper for PipelineOutputSession IDs in stream storage.
    /// Provides prefix safety (ps-) and implicit string conversion for storage.
    /// Struct-based for efficiency - no allocation, value semantics.
    /// </summary>
    /// <example>
    /// <code>
    /// // Create new session ID
    /// var sessionId = SessionStreamId.New();
    ///
    /// // Use as string in EventStore
    /// await client.AppendToStreamAsync(sessionId, ...);
    ///
    /// // Parse from stream name
    /// var parsed = SessionStreamId.Parse("ps-550e8400-e29b-41d4-a716-446655440000");
    /// </code>
    /// </example>
    [JsonConverter(typeof(JsonParsableConverter<SessionStreamId>))]
    public readonly struct SessionStreamId : IParsable<SessionStreamId>, ISpanParsable<SessionStreamId>, IEquatable<SessionStreamId>
    {
        private const string Prefix = "ps-";
        /// <summary>
        /// Must equal Prefix.Length, because every parse method slices the GUID text off at this
        /// offset.
        /// </summary>
        private const int PrefixLength = 3;

        private readonly Guid _value;

        private SessionStreamId(Guid value)
        {
            _value = value;
        }

        /// <summary>
        /// Creates a new unique SessionStreamId with random GUID.
        /// </summary>
        public static SessionStreamId New() => new(Guid.NewGuid());

        /// <summary>
        /// Creates a SessionStreamId from existing GUID.
        /// </summary>
        public static SessionStreamId From(Guid guid) => new(guid);

        /// <summary>
        /// Gets an empty SessionStreamId.
        /// </summary>
        public static SessionStreamId Empty => new(Guid.Empty);

        /// <summary>
        /// Implicit conversion to Guid for flexibility.
        /// </summary>
        public static implicit operator Guid(SessionStreamId id) => id._value;

        /// <summary>
        /// Returns the string representation with prefix (ps-{guid}).
        /// </summary>
        public override string ToString() => $"{Prefix}{_value}";

        /// <summary>
        /// Parses a string with "ps-" prefix into SessionStreamId.
        /// </summary>
        /// <exception cref="FormatException">Thrown when prefix is missing or invalid.</exception>
        public static SessionStreamId Parse(string s, IFormatProvider? provider = null)
        {
            ArgumentNullException.ThrowIfNull(s);

            // Ordinal comparison is case-sensitive, so "PS-..." is rejected.
            if (!s.StartsWith(Prefix, StringComparison.Ordinal))
            {
                throw new FormatException("SessionStreamId must start with 'ps-'");
            }

            // Guid.Parse accepts any GUID layout it knows, so "ps-" plus 32 bare hex digits parses
            // as well as the 39-character form ToString emits. A malformed GUID part throws
            // FormatException.
            return new SessionStreamId(Guid.Parse(s.AsSpan(PrefixLength)));
        }

        /// <summary>
        /// Parses a string with "ps-" prefix into SessionStreamId.
        /// </summary>
        public static bool TryParse([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] string? s,
            IFormatProvider? provider, out SessionStreamId result)
        {
            // The out value must be set on every false path; callers get default then.
            result = default;

            // This only short-circuits early: no GUID layout Guid.TryParse accepts is shorter than
            // 32 characters.
            if (s == null || s.Length < 35) // "ps-" (3) + GUID without hyphens (32) = 35
            {
                return false;
            }

            if (!s.StartsWith(Prefix, StringComparison.Ordinal))
            {
                return false;
            }

            if (!Guid.TryParse(s.AsSpan(PrefixLength), out var guid))
            {
                return false;
            }

            result = new SessionStreamId(guid);
            return true;
        }

        /// <summary>
        /// Parses a span with "ps-" prefix into SessionStreamId.
        /// </summary>
        public static SessionStreamId Parse(ReadOnlySpan<char> s, IFormatProvider? provider = null)
        {
            // Slicing s[..PrefixLength] on a shorter span would throw ArgumentOutOfRangeException
            // instead of FormatException, so length is checked first.
            if (s.Length < PrefixLength)
            {
                throw new FormatException("SessionStreamId must start with 'ps-'");
            }

            if (!s[..PrefixLength].SequenceEqual(Prefix.AsSpan()))
            {
                throw new FormatException("SessionStreamId must start with 'ps-'");
            }

            // Only the prefix was validated; Guid.Parse throws FormatException for a bad
            // remainder.
            return new SessionStreamId(Guid.Parse(s[PrefixLength..]));
        }

        /// <summary>
        /// Tries to parse a span with "ps-" prefix into SessionStreamId.
        /// </summary>
        public static bool TryParse(ReadOnlySpan<char> s, IFormatProvider? provider,
            out SessionStreamId result)
        {
            result = default;

            // Same minimum as the string overload: 3 prefix characters plus 32 hex digits is 35.
            if (s.Length < 35)
            {
                return false;
            }

            if (!s[..PrefixLength].SequenceEqual(Prefix.AsSpan()))
            {
                return false;
            }

            if (!Guid.TryParse(s[PrefixLength..], out var guid))
            {
                return false;
            }

            result = new SessionStreamId(guid);
            return true;
        }

        /// <summary>
        /// Implicit conversion to string for passing to EventStore and other string-based APIs.
        /// Returns string in format "ps-{guid}" (e.g., "ps-550e8400-e29b-41d4-a716-446655440000").
        /// This conversion is one-way only (SessionStreamId to string).
        /// </summary>
        public static implicit operator string(SessionStreamId id) => id.ToString();

        private bool PrintMembers(StringBuilder builder)
        {
            return false; // override standard behavior
        }

        public static bool operator !=(SessionStreamId left, SessionStreamId right) => !(left == right);
        public static bool operator ==(SessionStreamId left, SessionStreamId right) => left.Equals(right);
        /// <summary>
        /// Hash and equality both use only the wrapped Guid, keeping equal ids in the same hash
        /// bucket.
        /// </summary>
        public override int GetHashCode() => EqualityComparer<Guid>.Default.GetHashCode(_value);
        public override bool Equals(object? obj) => obj is SessionStreamId id && Equals(id);
        public bool Equals(SessionStreamId other) => EqualityComparer<Guid>.Default.Equals(_value, other._value);
    }
}

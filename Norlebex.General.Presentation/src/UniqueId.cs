/*
 * Gives typed identifiers value equality based only on an integer, so Equals, GetHashCode and the
 * == and != operators all come down to comparing the stored int.
 */
using System;

namespace Norlebex.General.Presentation
{
    public abstract class UniqueId<TId> : IEquatable<UniqueId<TId>>
    {
        /// <summary>
        /// This int is the sole identity, and GetHashCode returns it directly, so equal ids always
        /// hash equal.
        /// </summary>
        private readonly int _internalId;

        protected UniqueId(int internalId)
        {
            _internalId = internalId;
        }

        public bool Equals(UniqueId<TId> other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Any two UniqueId<TId> instances holding the same int are equal, even when they are
            // different subclasses.
            return other._internalId == _internalId;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            // This type test keeps the cast below from throwing, and objects of other types
            // compare unequal.
            if(!(obj is UniqueId<TId>))
            {
                return false;
            }

            return Equals((UniqueId<TId>)obj);
        }

        public override int GetHashCode()
        {
            return _internalId;
        }

        public static bool operator==(UniqueId<TId> left, UniqueId<TId> right)
        {
            // object.Equals handles null on either side, so two nulls are equal, before it calls
            // the virtual Equals(object).
            return object.Equals(left, right);
        }

        public static bool operator !=(UniqueId<TId> left, UniqueId<TId> right)
        {
            return !object.Equals(left, right);
        }
    }
}

// Stand-in for the Entitas library: matchers (all of / any of / none of) and the triggers of collectors.
using System.Linq;

namespace Entitas
{
    public interface IMatcher<TEntity> where TEntity : Entity
    {
        int[] indices { get; }
        bool Matches(TEntity entity);
    }

    public interface IAnyOfMatcher<TEntity> : IMatcher<TEntity> where TEntity : Entity
    {
        IMatcher<TEntity> NoneOf(params int[] indices);
        IMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers);
    }

    public interface IAllOfMatcher<TEntity> : IAnyOfMatcher<TEntity> where TEntity : Entity
    {
        IAnyOfMatcher<TEntity> AnyOf(params int[] indices);
        IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers);
    }

    /// <summary>
    /// Matches entities that have all of, any of and none of its component indices. Matchers with
    /// the same indices are equal, so a context keeps one group for them.
    /// </summary>
    public class Matcher<TEntity> : IAllOfMatcher<TEntity> where TEntity : Entity
    {
        private int[] _allOf, _anyOf, _noneOf;

        public int[] indices => Merge(new[] { _allOf, _anyOf, _noneOf }.Where(i => i != null).SelectMany(i => i).ToArray());

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices) => new Matcher<TEntity> { _allOf = Merge(indices) };

        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers) => AllOf(Merge(matchers));

        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices) => new Matcher<TEntity> { _anyOf = Merge(indices) };

        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers) => AnyOf(Merge(matchers));

        IAnyOfMatcher<TEntity> IAllOfMatcher<TEntity>.AnyOf(params int[] indices)
        {
            _anyOf = Merge(indices);
            return this;
        }

        IAnyOfMatcher<TEntity> IAllOfMatcher<TEntity>.AnyOf(params IMatcher<TEntity>[] matchers) =>
            ((IAllOfMatcher<TEntity>)this).AnyOf(Merge(matchers));

        public IMatcher<TEntity> NoneOf(params int[] indices)
        {
            _noneOf = Merge(indices);
            return this;
        }

        public IMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers) => NoneOf(Merge(matchers));

        public bool Matches(TEntity entity) => (_allOf == null || entity.HasComponents(_allOf))
            && (_anyOf == null || entity.HasAnyComponent(_anyOf)) && (_noneOf == null || !entity.HasAnyComponent(_noneOf));

        public override bool Equals(object obj) => obj is Matcher<TEntity> m
            && Same(_allOf, m._allOf) && Same(_anyOf, m._anyOf) && Same(_noneOf, m._noneOf);

        public override int GetHashCode() => (Hash(_allOf) * 31 + Hash(_anyOf)) * 31 + Hash(_noneOf);

        private static int[] Merge(int[] indices) => indices.Distinct().OrderBy(i => i).ToArray();

        /// <summary>
        /// Takes every index of every given matcher, whereas Entitas throws unless each given
        /// matcher has exactly one index.
        /// </summary>
        private static int[] Merge(IMatcher<TEntity>[] matchers) => Merge(matchers.SelectMany(m => m.indices).ToArray());

        private static bool Same(int[] a, int[] b) => a == null ? b == null : b != null && a.SequenceEqual(b);

        private static int Hash(int[] a) => a == null ? 0 : a.Aggregate(17, (h, i) => h * 23 + i + 1);
    }

    public struct TriggerOnEvent<TEntity> where TEntity : Entity
    {
        public readonly IMatcher<TEntity> matcher;
        public readonly GroupEvent groupEvent;

        public TriggerOnEvent(IMatcher<TEntity> matcher, GroupEvent groupEvent)
        {
            this.matcher = matcher;
            this.groupEvent = groupEvent;
        }
    }

    public static class TriggerOnEventMatcherExtension
    {
        public static TriggerOnEvent<TEntity> Added<TEntity>(this IMatcher<TEntity> matcher) where TEntity : Entity =>
            new TriggerOnEvent<TEntity>(matcher, GroupEvent.Added);

        public static TriggerOnEvent<TEntity> Removed<TEntity>(this IMatcher<TEntity> matcher) where TEntity : Entity =>
            new TriggerOnEvent<TEntity>(matcher, GroupEvent.Removed);

        public static TriggerOnEvent<TEntity> AddedOrRemoved<TEntity>(this IMatcher<TEntity> matcher) where TEntity : Entity =>
            new TriggerOnEvent<TEntity>(matcher, GroupEvent.AddedOrRemoved);
    }
}

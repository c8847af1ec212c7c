/*
 * Wraps one DbContext, made by the factory delegate, as a unit of work. Repositories made from it
 * wrap that same context's DbSets, so an Add or Remove through any of them is written by the
 * single SaveChanges call. SaveChanges turns Entity Framework validation and update failures into
 * DbException with a message and a caption. DbUnitOfWorkFactory calls its delegate on each
 * CreateUnitOfWork, so every caller gets a new context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;

namespace DevExpress.MVVM.Demos.Common.DataModel.EntityFramework
{
    /// <summary>A unit of work over one DbContext; its repositories share that context.</summary>
    public abstract class DbUnitOfWork<TContext> : IUnitOfWork where TContext : DbContext
    {
        /// <summary>
        /// Holds one repository per entity type for this context. A type first fetched through
        /// GetReadOnlyRepository cannot later be fetched as a full repository, because the cached
        /// DbReadOnlyRepository does not implement IRepository.
        /// </summary>
        readonly Dictionary<Type, object> repositories = new Dictionary<Type, object>();

        protected DbUnitOfWork(Func<TContext> contextFactory)
        {
            Context = contextFactory();
        }

        public TContext Context { get; }

        public void SaveChanges()
        {
            try
            {
                Context.SaveChanges();
            }
            catch (DbEntityValidationException e)
            {
                // Joins the messages of every failing property of every entity, one per line. For
                // example, two entities that each fail one property give a two-line message.
                throw new DbException(string.Join("\n", e.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage)), "Validation Error", e);
            }
            catch (DbUpdateException e)
            {
                // Walks to the innermost exception, because the outer update exceptions wrap the
                // database provider's error, and shows that message. The original exception stays
                // as InnerException.
                Exception inner = e;
                while (inner.InnerException != null)
                    inner = inner.InnerException;
                throw new DbException(inner.Message, "Update Error", e);
            }
        }

        public bool HasChanges() => Context.ChangeTracker.HasChanges();

        protected IRepository<TEntity, TPrimaryKey> GetRepository<TEntity, TPrimaryKey>(Func<TContext, DbSet<TEntity>> dbSetAccessor, Expression<Func<TEntity, TPrimaryKey>> getPrimaryKeyExpression) where TEntity : class
        {
            // On later calls for the same type, the cached repository is returned and the accessor
            // and key expression passed in are ignored. The expression is therefore compiled only
            // once per type.
            if (!repositories.TryGetValue(typeof(TEntity), out object repository))
                repositories[typeof(TEntity)] = repository = new DbRepository<TEntity, TPrimaryKey>(this, dbSetAccessor(Context), getPrimaryKeyExpression.Compile());
            return (IRepository<TEntity, TPrimaryKey>)repository;
        }

        protected IReadOnlyRepository<TEntity> GetReadOnlyRepository<TEntity>(Func<TContext, DbSet<TEntity>> dbSetAccessor) where TEntity : class
        {
            if (!repositories.TryGetValue(typeof(TEntity), out object repository))
                repositories[typeof(TEntity)] = repository = new DbReadOnlyRepository<TEntity>(this, dbSetAccessor(Context));
            return (IReadOnlyRepository<TEntity>)repository;
        }
    }

    public class DbReadOnlyRepository<TEntity> : IReadOnlyRepository<TEntity> where TEntity : class
    {
        protected readonly DbSet<TEntity> DbSet;

        public DbReadOnlyRepository(IUnitOfWork unitOfWork, DbSet<TEntity> dbSet)
        {
            UnitOfWork = unitOfWork;
            DbSet = dbSet;
        }

        public IUnitOfWork UnitOfWork { get; }
        /// <summary>
        /// Every IQueryable member forwards to the DbSet, so LINQ written against a repository is
        /// translated and run by Entity Framework's provider, not in memory.
        /// </summary>
        IQueryable<TEntity> Query => DbSet;
        public Type ElementType => Query.ElementType;
        public Expression Expression => Query.Expression;
        public IQueryProvider Provider => Query.Provider;
        public IEnumerator<TEntity> GetEnumerator() => Query.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DbRepository<TEntity, TPrimaryKey> : DbReadOnlyRepository<TEntity>, IRepository<TEntity, TPrimaryKey> where TEntity : class
    {
        readonly Func<TEntity, TPrimaryKey> getPrimaryKey;

        public DbRepository(IUnitOfWork unitOfWork, DbSet<TEntity> dbSet, Func<TEntity, TPrimaryKey> getPrimaryKey)
            : base(unitOfWork, dbSet)
        {
            this.getPrimaryKey = getPrimaryKey;
        }

        /// <summary>
        /// Find returns an entity this context already tracks before it queries the database.
        /// Create only builds an instance and does not add it to the set, so a new entity is saved
        /// only after Add.
        /// </summary>
        public TEntity Find(TPrimaryKey primaryKey) => DbSet.Find(primaryKey);
        public TEntity Create() => DbSet.Create();
        public void Add(TEntity entity) => DbSet.Add(entity);
        public void Remove(TEntity entity) => DbSet.Remove(entity);
        public TPrimaryKey GetPrimaryKey(TEntity entity) => getPrimaryKey(entity);
    }

    public class DbUnitOfWorkFactory<TUnitOfWork> : IUnitOfWorkFactory<TUnitOfWork> where TUnitOfWork : IUnitOfWork
    {
        readonly Func<TUnitOfWork> createUnitOfWork;

        public DbUnitOfWorkFactory(Func<TUnitOfWork> createUnitOfWork)
        {
            this.createUnitOfWork = createUnitOfWork;
        }

        public TUnitOfWork CreateUnitOfWork() => createUnitOfWork();
    }
}

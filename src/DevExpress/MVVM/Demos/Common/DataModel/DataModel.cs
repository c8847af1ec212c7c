using System;
using System.Linq;

namespace DevExpress.MVVM.Demos.Common.DataModel
{
    /// <summary>A set of repositories whose changes are saved together.</summary>
    public interface IUnitOfWork
    {
        /// <summary>Saves the changes; a failure comes as a DbException.</summary>
        void SaveChanges();

        /// <summary>Whether an entity of this unit of work was changed since it was loaded or saved.</summary>
        bool HasChanges();
    }

    public interface IUnitOfWorkFactory<TUnitOfWork> where TUnitOfWork : IUnitOfWork
    {
        TUnitOfWork CreateUnitOfWork();
    }

    /// <summary>Entities of one type, queried in the database through LINQ.</summary>
    public interface IReadOnlyRepository<TEntity> : IQueryable<TEntity> where TEntity : class
    {
        IUnitOfWork UnitOfWork { get; }
    }

    public interface IRepository<TEntity, TPrimaryKey> : IReadOnlyRepository<TEntity> where TEntity : class
    {
        TEntity Find(TPrimaryKey primaryKey);
        TEntity Create();
        void Add(TEntity entity);
        void Remove(TEntity entity);
        TPrimaryKey GetPrimaryKey(TEntity entity);
    }

    public class DbException : Exception
    {
        public DbException(string errorMessage, string errorCaption, Exception innerException)
            : base(errorMessage, innerException)
        {
            ErrorMessage = errorMessage;
            ErrorCaption = errorCaption;
        }

        public string ErrorMessage { get; }
        public string ErrorCaption { get; }
    }
}

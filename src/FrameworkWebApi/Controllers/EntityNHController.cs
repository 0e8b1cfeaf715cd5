/*
 * Generic CRUD controller that maps API models to NHibernate entities with AutoMapper, validates
 * them and persists them through the repository. Each write action runs in the same order: reject
 * empty input, map, validate, run an overridable Process hook, then save, update or delete.
 * Subclasses change behaviour by overriding the Map and Process hooks rather than the actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using AutoMapper;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Models;
using FrameworkWebApi.DataAccess.NH;
using FrameworkWebApi.DataAccess;
using FrameworkWebApi.Security;

namespace FrameworkWebApi.Controllers
{
    public abstract class EntityNHController<T, TModel> : BaseController
        where T : EntityNH
        where TModel : Model
    {
        protected EntityNHRepository<T> _repository;
        protected EntityValidator<T> _validator;

        public EntityNHController(IEntityRepository<T> repository, EntityValidator<T> validator)
        {
            // The repository is cast to the NH type because Save, Update and Delete live on
            // EntityNHRepository; any other IEntityRepository implementation throws
            // InvalidCastException here.
            _repository = (EntityNHRepository<T>)repository;
            _validator = validator;
        }

        public virtual HttpResponseMessage Post([FromBody] TModel entityModel)
        {
            VerifyEmptyContract(() => entityModel == null);

            T entity = MapPost(entityModel);

            _validator.ValidatePost(entity, _repository);

            ProcessPost(entity, entityModel);

            _repository.Save(entity);
            // Responds 201 Created with the Id that the session assigned to the entity during
            // Save.
            return Request.CreateResponse(HttpStatusCode.Created, entity.Id);
        }

        public virtual void Put([FromBody] TModel entityModel)
        {
            VerifyEmptyContract(() => entityModel == null);

            // Loads the stored entity by the model's Id so that MapPut overlays the incoming
            // values onto it; when no row matches, entity stays null and is still handed to
            // ValidatePut.
            T entity = _repository.Where(x => x.Id == entityModel.Id).FirstOrDefault();

            if (entity != null)
            {
                MapPut(entityModel, entity);
            }

            _validator.ValidatePut(entity, _repository);

            ProcessPut(entity, entityModel);

            _repository.Update(entity);
        }

        public virtual void Delete(int id)
        {
            // An id of 0 counts as missing and raises ArgumentException.
            VerifyEmptyContract(() => id == 0);
            
            T entity = _repository.Where(x => x.Id == id).FirstOrDefault();
            _validator.ValidateDelete(entity, _repository, false); 

            ProcessDelete(entity);

            _repository.Delete(entity);

            // Runs after the delete transaction has committed, while ProcessDelete runs before it.
            ProcessAfterDelete(entity);
        }

        public virtual IEnumerable<TModel> Get()
        {
            List<T> entities = _repository.ToList();
            return Mapper.Map<IEnumerable<TModel>>(entities);
        }

        public virtual TModel Get(int id)
        {
            T entity = _repository.Where(x => x.Id == id).FirstOrDefault();

            return Mapper.Map<TModel>(entity);
        }
       
        protected virtual T MapPost(TModel entityModel)
        {
            return Mapper.Map<T>(entityModel);
        }

        protected virtual void MapPut(TModel entityModel, T entity)
        {
            Mapper.Map(entityModel, entity);
        }

        protected virtual void ProcessPost(T entity, TModel entityModel)
        {
        }

        protected virtual void ProcessPut(T entity, TModel entityModel)
        {

        }

        protected virtual void ProcessDelete(T entity)
        {
        
        }

        protected virtual void ProcessAfterDelete(T entity)
        {

        }

        /// <summary>
        /// Returns null when no user is present, where the repository versions of this helper do
        /// not return null.
        /// </summary>
        protected string GetUserFromContext()
        {
            if (Context.Current == null || Context.Current.Data == null || Context.Current.Data.UserName == null)
            {
                return null;
            }

            return Context.Current.Data.UserName;
        }

        /// <summary>
        /// Takes a predicate so each caller supplies its own emptiness test; true throws
        /// ArgumentException before any mapping or database work.
        /// </summary>
        protected void VerifyEmptyContract(Func<bool> entityIsEmpty)
        {
            if (entityIsEmpty())
                throw new ArgumentException("Parametro(s) não informado(s).");
        }
    }
}
